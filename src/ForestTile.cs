/*
 * Impassable dark-green tile; units can neither move onto it nor spawn on it.
 */
using UnityEngine;

public class ForestTile : GridTile
{
    public ForestTile()
    {
        tileColor = new Color(0.05f, 0.4f, 0.05f, 1);
        tileName = "Forest";
        isPassable = false;
    }
}
