/*
 * Impassable blue tile; units can neither move onto it nor spawn on it.
 */
using UnityEngine;

public class RiverTile : GridTile
{
    public RiverTile()
    {
        tileColor = new Color(0.2f, 0.2f, 0.8f, 1);
        tileName = "River";
        isPassable = false;
    }
}
