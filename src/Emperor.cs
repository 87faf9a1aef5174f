/*
 * Plain data holder for one combat side: its display name, color and AI flag.
 */
using UnityEngine;

public class Emperor
{
    public string emperorName;
    public Color emperorColor;
    public bool isAI;
    public Emperor(string emperorName, Color emperorColor, bool isAI)
    {
        this.emperorName = emperorName;
        this.emperorColor = emperorColor;
        this.isAI = isAI;
    }
}
