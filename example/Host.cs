// The host: it builds the scene that Unity's scene file would hold, then does the engine's part
// (the frame loop, the mouse, the gamepad, the menus' buttons) from commands on standard input,
// one a line, each followed by one frame. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main builds the scene once, then hands each line of standard input to Execute until the game
/// calls Application.Quit or input ends. Execute splits a line into words and dispatches on the
/// first one. A FormatException becomes an "error:" line, and one more frame runs after every
/// command, whether it succeeded or failed. The pointer helpers map tile coordinates to screen
/// points through Camera.main, so they need the camera that BuildScene creates. Lookups walk the
/// scene breadth-first through SceneObjects.
/// </summary>
public static class Host {
    public static void Main() {
        BuildScene();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null) Execute(line);
    }

    /// <summary>A fresh scene and prefabs, and the first frame, in which the scripts start.</summary>
    public static void BuildScene() {
        // Clearing objects, prefabs, input and pointer state here means that calling BuildScene
        // again starts from an empty world.
        Engine.Reset();
        GameObject camera = Create("Main Camera", null, typeof(Camera), typeof(PerfectPixelWithZoom), typeof(CameraMovement), typeof(ControllerControls));
        camera.transform.position = new Vector3(0, 0, -10);
        Create("MapGrid", null);
        Create("Units", null);
        Create("Music", null, typeof(AudioSource), typeof(MusicManager));

        // AddComponent wakes scene objects right away, so MainMenu's Awake runs before its buttons
        // exist as children.
        MainMenu mainMenu = Create("Main Menu", null, typeof(MainMenu)).GetComponent<MainMenu>();
        AddButton(mainMenu, "New Game", mainMenu.ClickedOnNewGame);
        AddButton(mainMenu, "Load Game", mainMenu.ClickedOnLoadGame);
        AddButton(mainMenu, "Custom Battle", mainMenu.ClickedOnCustomBattle);
        AddButton(mainMenu, "Exit", mainMenu.ClickedOnExit);
        CustomBattle customBattle = Create("Custom Battle", null, typeof(CustomBattle)).GetComponent<CustomBattle>();
        AddButton(customBattle, "Start", customBattle.ClickedOnStart);
        AddButton(customBattle, "Back", customBattle.ClickedOnBack);

        // These children inherit the prefab's asset status through their parent, so they stay out
        // of GameObject.Find, Camera.main and frame updates.
        GameObject tile = Prefab("Prefabs/GridTile", typeof(SpriteRenderer));
        Create("OffsetFilter", tile, typeof(SpriteRenderer));
        Create("HighlightFilter", tile, typeof(SpriteRenderer));

        GameObject unit = Prefab("Prefabs/Unit", typeof(UnitMono), typeof(AudioSource));
        // Arguments are evaluated from the outside in, so HealthBar is created under unit first,
        // then Bar, then Square.
        Create("Square", Create("Bar", Create("HealthBar", unit)), typeof(SpriteRenderer));
        Create("ActionLeftIndicator", unit, typeof(SpriteRenderer));
        GameObject graphics = Create("Graphics", unit);
        Create("Unit", graphics, typeof(SpriteRenderer));
        Create("Details", graphics, typeof(SpriteRenderer));
        Create("Border", Create("Fill", Create("UnitOwnerIndicator", unit), typeof(SpriteRenderer)), typeof(SpriteRenderer));

        // In this first frame, every active scene script gets Start before any script gets Update.
        Engine.Step();
    }

    static GameObject Create(string name, GameObject parent, params Type[] components) {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        foreach (Type component in components) gameObject.AddComponent(component);
        return gameObject;
    }

    static GameObject Prefab(string path, params Type[] components) {
        GameObject prefab = new GameObject(path.Split('/').Last());
        // Registering before adding components marks the object as an asset, so the Engine.Wake
        // call inside AddComponent returns without calling Awake on the prefab's scripts.
        Engine.RegisterPrefab(path, prefab);
        foreach (Type component in components) prefab.AddComponent(component);
        return prefab;
    }

    /// <summary>
    /// Each button is a child of its panel, so it counts as active only while the panel is active,
    /// which ClickButton requires.
    /// </summary>
    static void AddButton(MonoBehaviour panel, string name, Action onClick) =>
        Create(name, panel.gameObject, typeof(Button)).GetComponent<Button>().onClick.AddListener(onClick);

    public static void Execute(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Joining with single spaces collapses repeated spaces, so "button  New   Game" looks for
        // "New Game".
        string rest = string.Join(' ', words.Skip(1));
        try {
            switch (words.FirstOrDefault()) {
                case null: break;
                case "button": ClickButton(rest); break;
                case "wait": for (int frame = (int)(Number(words, 1) * Engine.FramesPerSecond); frame > 0; frame--) Engine.Step(); break;
                case "inspect": Inspect(rest); break;
                case "hover": MovePointer(TilePosition(words, 1)); break;
                case "click":
                    MovePointer(TilePosition(words, 1));
                    // This frame lets EventSystem.Process pick the tile under the new pointer
                    // position, because PointerDown presses whatever is currently hovered.
                    Engine.Step();
                    EventSystem.PointerDown();
                    Engine.Step();
                    EventSystem.PointerUp();
                    break;
                case "drag": Drag(TilePosition(words, 1), TilePosition(words, 3)); break;
                case "input":
                    if (words.Length < 2) throw new FormatException("input needs a control path");
                    // With numbers, the value is held: a nonzero value performs the bound actions
                    // and zero cancels them. With only a path, the control is pressed at (1, 0)
                    // for one frame and then released.
                    if (words.Length > 2) InputSystem.Actuate(words[1], new Vector2(Number(words, 2), words.Length > 3 ? Number(words, 3) : 0));
                    else {
                        InputSystem.Actuate(words[1], new Vector2(1, 0));
                        Engine.Step();
                        InputSystem.Actuate(words[1], new Vector2(0, 0));
                    }
                    break;
                default: throw new FormatException("unknown command " + words[0]);
            }
        } catch (FormatException e) {
            Console.WriteLine("error: " + e.Message);
        }
        Engine.Step();
    }

    static float Number(string[] words, int index) {
        // The invariant culture makes "0.5" parse in any locale. For "wait x", the message reads
        // "expected a number after wait".
        if (index >= words.Length || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            throw new FormatException("expected a number after " + string.Join(' ', words.Take(index)));
        return number;
    }

    static Vector2 TilePosition(string[] words, int index) {
        Vector2 position = new Vector2(Number(words, index), Number(words, index + 1));
        // Fractions pass the check: on a 10-wide map, x = 9.5 is accepted and x = 10 is rejected.
        // A map that is not yet laid out rejects every position.
        if (GridManager.mapLayout == null || position.x < 0 || position.y < 0 || position.x >= GridManager.mapLayout.GetLength(0) || position.y >= GridManager.mapLayout.GetLength(1))
            throw new FormatException(position + " is off the map");
        return position;
    }

    static void MovePointer(Vector2 tile) => Mouse.current.WarpCursorPosition(Camera.main.WorldToScreenPoint(tile));

    /// <summary>Presses on the first tile and moves the mouse over half a second to the second tile's screen point.</summary>
    static void Drag(Vector2 from, Vector2 to) {
        Vector2 start = Camera.main.WorldToScreenPoint(from), end = Camera.main.WorldToScreenPoint(to);
        Mouse.current.WarpCursorPosition(start);
        Engine.Step();
        EventSystem.PointerDown();
        // 30 frames. Frame k moves the pointer k/30 of the way, so the last frame lands exactly on
        // the end point.
        const int frames = Engine.FramesPerSecond / 2;
        for (int frame = 1; frame <= frames; frame++) {
            Mouse.current.WarpCursorPosition(new Vector2(start.x + (end.x - start.x) * frame / frames, start.y + (end.y - start.y) * frame / frames));
            Engine.Step();
        }
        // The release comes without a further step. PointerUp goes to the object pressed at the
        // start, whatever tile the pointer now hovers over.
        EventSystem.PointerUp();
    }

    static void ClickButton(string name) {
        // The search is breadth-first, so the shallowest active button with that name wins.
        Button button = SceneObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null)?.GetComponent<Button>();
        if (button == null) throw new FormatException("no active button " + name);
        button.onClick.Invoke();
    }

    /// <summary>The scene's objects, roots first, then their children, level by level.</summary>
    static IEnumerable<GameObject> SceneObjects() {
        List<GameObject> level = SceneManager.GetActiveScene().GetRootGameObjects().ToList();
        while (level.Count > 0) {
            foreach (GameObject gameObject in level) yield return gameObject;
            // The next level is made of all children of the current level, in order, so the loop
            // ends when a level has no children.
            level = level.SelectMany(o => Enumerable.Range(0, o.transform.childCount).Select(i => o.transform.GetChild(i).gameObject)).ToList();
        }
    }

    static void Inspect(string name) {
        // Unlike ClickButton, this also finds inactive objects.
        GameObject found = SceneObjects().FirstOrDefault(o => o.name == name);
        if (found == null) throw new FormatException("no scene object " + name);
        Print(found, "");
    }

    static void Print(GameObject gameObject, string indent) {
        // Transform is omitted because every object has one; its world position is printed on the
        // line instead.
        IEnumerable<string> components = gameObject.GetComponents<Component>().Where(c => c is not Transform).Select(c => c switch {
            SpriteRenderer renderer => $"SpriteRenderer color {renderer.color} sprite {renderer.sprite?.name ?? "none"}",
            AudioSource source => $"AudioSource clip {source.clip?.name ?? "none"} {(source.isPlaying ? "playing" : "stopped")}",
            Camera camera => $"Camera size {camera.orthographicSize:0.###}",
            _ => c.GetType().Name,
        });
        Console.WriteLine($"{indent}{gameObject.name} {(gameObject.activeSelf ? "active" : "inactive")} {gameObject.transform.position} {string.Join("; ", components)}");
        // Children are printed depth-first, indented two more spaces per level.
        for (int i = 0; i < gameObject.transform.childCount; i++) Print(gameObject.transform.GetChild(i).gameObject, indent + "  ");
    }
}
