using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets the host's scene, fresh, with the log captured, and drives it with the host's commands.</summary>
public abstract class SceneTest {
    protected static readonly Color Green = new Color(0.4f, 1f, 0.4f, 0.7f), Red = new Color(1f, 0.4f, 0.4f, 0.7f), White = new Color(1, 1, 1, 0.7f);
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest() {
        Console.SetOut(log);
        GameManager.emperorList.Clear();
        CombatManager.selectedUnit = null;
        UnityEngine.Random.InitState(2);
        Host.BuildScene();
    }

    protected static void Run(params string[] commands) {
        foreach (string command in commands) Host.Execute(command);
    }

    protected static GameObject Root(string name) => SceneManager.GetActiveScene().GetRootGameObjects().First(o => o.name == name);
    protected static AudioSource Music() => Root("Music").GetComponent<AudioSource>();
    protected static Transform MainCamera() => Root("Main Camera").transform;
    protected static GridTile Tile(int x, int y) => GridManager.GetTileAt(new Vector2(x, y));
    protected static Unit UnitOf(int emperor, int index) => CombatManager.unitList[emperor][index];

    protected static Color? Highlight(int x, int y) {
        GameObject filter = Tile(x, y).transform.Find("HighlightFilter").gameObject;
        return filter.activeSelf ? filter.GetComponent<SpriteRenderer>().color : null;
    }

    /// <summary>
    /// After the battle has started, moves every unit to the grass east of the river (x 10 to 14),
    /// so a test puts the units it uses on the empty grass west of it.
    /// </summary>
    protected static void ParkUnits() {
        for (int x = 0; x < 15; x++) for (int y = 0; y < 9; y++) Tile(x, y).unitOnTile = null;
        int index = 0;
        foreach (Unit unit in CombatManager.unitList.SelectMany(list => list)) Put(unit, 10 + index % 5, index++ / 5);
    }

    protected static void Put(Unit unit, int x, int y) {
        if (unit.currentTile.unitOnTile == unit.unitMono) unit.currentTile.unitOnTile = null;
        unit.currentTile = Tile(x, y);
        unit.currentTile.unitOnTile = unit.unitMono;
        unit.unitMono.transform.position = unit.currentTile.position;
    }
}
