/*
 * Passable bright-green tile, the default filling of the test map.
 */
using UnityEngine;

public class GrassTile : GridTile
{
    public GrassTile()
    {
        tileColor = new Color(0.2f, 0.8f, 0.2f, 1);
        tileName = "Grass";
        isPassable = true;
    }
}
