/*
 * Passable light-grey tile that units can move onto.
 */
using UnityEngine;

public class BridgeTile : GridTile
{
    public BridgeTile()
    {
        tileColor = new Color(0.8f, 0.8f, 0.8f, 1);
        tileName = "Bridge";
        isPassable = true;
    }
}
