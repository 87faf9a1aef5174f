/*
 * Builds the fixed 15 by 9 test layout. Every cell starts as grass, then a river runs down column
 * 9 with a three-cell bridge across it, and a clump of forest sits west of it. Indices are [x, y],
 * the order GridManager reads them in.
 */
using UnityEngine;

public static class MapGenerator
{
    public static TileNames[,] GetTestMap()
    {
        TileNames[,] mapTilesList = new TileNames[15, 9];


        for (int x = 0; x < mapTilesList.GetLength(0); x++)
        {
            for (int y = 0; y < mapTilesList.GetLength(1); y++)
            {
                mapTilesList[x, y] = TileNames.GrassTile;
            }
        }
        // The loop runs once, for x = 9 only; rows 3 to 5 are bridge and the other six rows are
        // river.
        for (int x = 9; x < 10; x++)
        {
            mapTilesList[x, 0] = TileNames.RiverTile;
            mapTilesList[x, 1] = TileNames.RiverTile;
            mapTilesList[x, 2] = TileNames.RiverTile;
            mapTilesList[x, 3] = TileNames.BridgeTile;
            mapTilesList[x, 4] = TileNames.BridgeTile;
            mapTilesList[x, 5] = TileNames.BridgeTile;
            mapTilesList[x, 6] = TileNames.RiverTile;
            mapTilesList[x, 7] = TileNames.RiverTile;
            mapTilesList[x, 8] = TileNames.RiverTile;
        }
        // Forest covers x 1 to 5 and y 4 to 7, widest at y 5, where it spans x 1 to 5.
        mapTilesList[2, 7] = TileNames.ForestTile;
        mapTilesList[3, 7] = TileNames.ForestTile;
        mapTilesList[1, 6] = TileNames.ForestTile;
        mapTilesList[2, 6] = TileNames.ForestTile;
        mapTilesList[3, 6] = TileNames.ForestTile;
        mapTilesList[4, 6] = TileNames.ForestTile;
        mapTilesList[1, 5] = TileNames.ForestTile;
        mapTilesList[2, 5] = TileNames.ForestTile;
        mapTilesList[3, 5] = TileNames.ForestTile;
        mapTilesList[4, 5] = TileNames.ForestTile;
        mapTilesList[5, 5] = TileNames.ForestTile;
        mapTilesList[3, 4] = TileNames.ForestTile;
        mapTilesList[4, 4] = TileNames.ForestTile;

        return mapTilesList;
    }


}
