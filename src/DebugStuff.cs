using UnityEngine;

/// <summary>
/// Empty Update; adding this component changes nothing in play.
/// </summary>
public class DebugStuff : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
    }
}
