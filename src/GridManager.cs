/*
 * Builds and holds the battle grid. SetMap stores a layout of tile kinds, and GenerateGrid turns
 * each cell into a tile object keyed by its grid position, then centres the camera.
 * FillGridWithUnits places every combat unit on a random free, passable tile. Init must run first
 * so the prefabs and parent transforms exist, and GenerateGrid must run before FillGridWithUnits
 * or GetTileAt, which read the dictionary it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GridManager
{
    public static TileNames[,] mapLayout;
    /// <summary>
    /// Keyed by each tile's grid coordinates, which are also its world position.
    /// </summary>
    private static Dictionary<Vector2, GridTile> map;
    private static GameObject tilePrefab, unitPrefab;
    private static Transform gridParent, unitParent;



    public static void Init()
    {
        gridParent = GameObject.Find("MapGrid").transform;
        unitParent = GameObject.Find("Units").transform;
        tilePrefab = Resources.Load<GameObject>("Prefabs/GridTile");
        unitPrefab = Resources.Load<GameObject>("Prefabs/Unit");

    }


    public static void GenerateGrid()
    {
        map = new Dictionary<Vector2, GridTile>();

        for (int x = 0; x < mapLayout.GetLength(0); x++)
        {
            for (int y = 0; y < mapLayout.GetLength(1); y++)
            {
                // create tile
                Vector2 tilePosition = new Vector2(x, y);
                GameObject tile = GameObject.Instantiate(tilePrefab, tilePosition, Quaternion.identity, gridParent);
                // add proper tile type script to base tile prefab based on GridTileName
                Type tileType = Type.GetType(mapLayout[x, y].ToString());
                tile.AddComponent(tileType);
                tile.name = $"Tile {x} {y}";
                map.Add(tilePosition, tile.GetComponent<GridTile>());


                // set offset
                bool isOffset = ((x + y) % 2) == 1;

                tile.GetComponent<GridTile>().Init(isOffset, tilePosition);
            }

        }

        // For the 15 by 9 test map this gives 15/2 - 0.5 = 7 and 9/2 - 0.5 = 4, which centres the
        // camera on cell (7,4).
        GameObject.Find("Main Camera").transform.position = new Vector3((float)mapLayout.GetLength(0) / 2 - 0.5f, (float)mapLayout.GetLength(1) / 2 - 0.5f, -10);
    }



    public static void SetMap(TileNames[,] mapLayout)
    {
        GridManager.mapLayout = mapLayout;
    }


    public static void FillGridWithUnits()
    {
        System.Random random = new System.Random();
        // foreach emperor
        for (int emperorIndex = 0; emperorIndex < CombatManager.unitList.Length; emperorIndex++)
        {
            for (int unitIndex = 0; unitIndex < CombatManager.unitList[emperorIndex].Count; unitIndex++)
            {
                // Tries up to 10000 random cells per unit; if none is free and passable, the unit
                // is not placed.
                for (int retryAttempts = 0; retryAttempts < 10000; retryAttempts++)
                {
                    // get random tile
                    int randomX = random.Next(mapLayout.GetLength(0));
                    int randomY = random.Next(mapLayout.GetLength(1));
                    Vector2 randomTile = new Vector2(randomX, randomY);
                    GridTile randomGridTile = map[randomTile];
                    if (randomGridTile.isPassable && randomGridTile.unitOnTile == null)
                    {
                        SpawnUnitAt(randomTile, CombatManager.unitList[emperorIndex][unitIndex]);
                        break;
                    }
                }
            }
        }
    }

    private static void SpawnUnitAt(Vector2 location, Unit unit)
    {
        // create unit
        GameObject unitObject = GameObject.Instantiate(unitPrefab, location, Quaternion.identity, unitParent);
        // set unit stats and move to tile
        UnitMono unitMono = unitObject.GetComponent<UnitMono>();
        unitMono.SpawnAtTile(map[location], unit);
        unit.unitMono = unitMono;
        unitObject.name = $"Unit {unit.unitName} ({unit.unitType}) from {unit.owner.emperorName}";
        // set unit on tile
        map[location].unitOnTile = unitMono;
    }



    public static GridTile GetTileAt(Vector2 position)
    {
        // Coordinates outside the grid return null instead of throwing.
        if (map.ContainsKey(position))
        {
            return map[position];
        }
        else { return null; }
    }

}
