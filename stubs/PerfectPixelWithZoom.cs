// Stand-in for an outside camera script (not its code): it keeps the orthographic camera at whole
// pixel-perfect zoom levels, size = screen height / (2 * pixels per unit * zoom).
using UnityEngine;

public class PerfectPixelWithZoom : MonoBehaviour {
    public float pixelsPerUnit = 16;
    public int zoom = 3;

    void Start() => ApplyZoom();

    public void ZoomIn() {
        zoom++;
        ApplyZoom();
    }

    public void ZoomOut() {
        if (zoom > 1) zoom--;
        ApplyZoom();
    }

    void ApplyZoom() => GetComponent<Camera>().orthographicSize = Screen.height / (2 * pixelsPerUnit * zoom);
}
