/*
 * Maps controller input to game actions. Awake binds each action to a handler, and a tile cursor
 * in currentLocation moves one grid step at a time and highlights the tile under it. The held
 * stick value pans the camera every frame. The start button builds a fixed four-emperor test
 * battle and starts combat, after which the cursor and tile actions become usable.
 */
using UnityEngine;

public class ControllerControls : MonoBehaviour {
    ControllerInput controls;
    float cameraMoveSpeed = 0.008f;

    /// <summary>
    /// Tile cursor in grid coordinates; it only changes to positions where GridManager returns a
    /// tile.
    /// </summary>
    Vector2 currentLocation = new Vector2(0, 0);
    Vector2 cameraMovement = new Vector2(0, 0);

    void Awake() {
        controls = new ControllerInput();

        controls.Input.StartGame.performed += action => { StartGame(); };

        controls.Input.TriggerAction.performed += action => { TriggerAction(); };
        controls.Input.EndTurn.performed += action => { EndTurn(); };

        controls.Input.MoveUp.performed += action => { MoveUp(); };
        controls.Input.MoveDown.performed += action => { MoveDown(); };
        controls.Input.MoveLeft.performed += action => { MoveLeft(); };
        controls.Input.MoveRight.performed += action => { MoveRight(); };

        // Stores the stick value until release, when canceled resets it, so Update keeps panning
        // for as long as the stick is held.
        controls.Input.CameraMove.performed += action => { cameraMovement = action.ReadValue<Vector2>(); };
        controls.Input.CameraMove.canceled += action => { cameraMovement = new Vector2(0f, 0f); };
        controls.Input.ZoomToTile.performed += action => { ZoomToTile(); };

        controls.Camera.Zoom.performed += action => { CheckZoom(action.ReadValue<float>()); };
        controls.Camera.ZoomIn.performed += action => { CameraMovement.ZoomIn(); };
        controls.Camera.ZoomOut.performed += action => { CameraMovement.ZoomOut(); };


        // Both action maps must be enabled, or none of the callbacks bound above fire.
        controls.Input.Enable();
        controls.Camera.Enable();
    }

    void Update() {
        MoveCamera();
    }

    void TriggerAction() {
        GridManager.GetTileAt(currentLocation).TriggerTile();
    }

    void EndTurn() {
        // Ending a turn is refused while an attack or damage sound is still resolving, and when no
        // unit is selected.
        if (GameManager.gameState != GameState.WaitingOnAction && CombatManager.selectedUnit != null) CombatManager.selectedUnit.unitMono.CombatTurnOver();
    }

    void MoveUp() {
        // Cursor moves are ignored in the main menu, before StartGame has highlighted a starting
        // tile.
        if (GameManager.gameState != GameState.MainMenu) {
            Vector2 newLocation = new Vector2(currentLocation.x, currentLocation.y + 1);
            MoveLocation(newLocation);
        }
    }

    void MoveDown() {
        if (GameManager.gameState != GameState.MainMenu) {
            Vector2 newLocation = new Vector2(currentLocation.x, currentLocation.y - 1);
            MoveLocation(newLocation);
        }
    }

    void MoveLeft() {
        if (GameManager.gameState != GameState.MainMenu) {
            Vector2 newLocation = new Vector2(currentLocation.x - 1, currentLocation.y);
            MoveLocation(newLocation);
        }
    }

    void MoveRight() {
        if (GameManager.gameState != GameState.MainMenu) {
            Vector2 newLocation = new Vector2(currentLocation.x + 1, currentLocation.y);
            MoveLocation(newLocation);
        }
    }

    void MoveLocation(Vector2 newLocation) {
        // A step off the grid, where no tile is returned, leaves the cursor and highlight
        // unchanged. Otherwise the old tile is unhighlighted before the new one is lit.
        if (GridManager.GetTileAt(newLocation) != null) {
            GridManager.GetTileAt(currentLocation).UnHighlightTile();
            GridManager.GetTileAt(newLocation).HighlightTile();

            currentLocation = newLocation;
        }
    }

    void StartGame() {
        // ~~~~~~~~ Main menu start game ~~~~~~~~
        if (GameManager.gameState == GameState.MainMenu) {
            MainMenu.HideMainMenu();

            // ~~~~~~ Combat testing purposes ~~~~~~

            GameManager.emperorList.Add(new Emperor("Valen", new Color(0.7f, 0.2f, 0.75f, 1), false));
            GameManager.emperorList.Add(new Emperor("Bob", new Color(1, 0, 0, 1), false));
            GameManager.emperorList.Add(new Emperor("Japan", new Color(0, 0f, 1, 1), false));
            GameManager.emperorList.Add(new Emperor("Thief", new Color(0, 0, 0, 1), false));

            // generate units per player

            var unitList1 = new System.Collections.Generic.List<Unit>();
            unitList1.Add(new Archer());
            unitList1.Add(new Mercenary());
            unitList1.Add(new Mercenary());
            unitList1.Add(new Ninja());
            unitList1.Add(new Samurai());
            unitList1.Add(new Soldier());
            unitList1.Add(new Soldier());
            unitList1.Add(new Spearman());
            unitList1.Add(new Thief());
            unitList1.Add(new Wizard());
            // Owners must be set before InitCombat, which reads each list's first unit to learn
            // the emperor order.
            foreach (var unit in unitList1) unit.owner = GameManager.emperorList[0];

            var unitList2 = new System.Collections.Generic.List<Unit>();
            unitList2.Add(new Soldier());
            unitList2.Add(new Soldier());
            unitList2.Add(new Soldier());
            unitList2.Add(new Mercenary());
            unitList2.Add(new Mercenary());
            unitList2.Add(new Mercenary());
            unitList2.Add(new Mercenary());
            unitList2.Add(new Archer());
            unitList2.Add(new Archer());
            unitList2.Add(new Archer());
            foreach (var unit in unitList2) unit.owner = GameManager.emperorList[1];

            var unitList3 = new System.Collections.Generic.List<Unit>();
            unitList3.Add(new Samurai());
            unitList3.Add(new Ninja());
            unitList3.Add(new Ninja());
            unitList3.Add(new Ninja());
            unitList3.Add(new Ninja());
            unitList3.Add(new Ninja());
            foreach (var unit in unitList3) unit.owner = GameManager.emperorList[2];

            var unitList4 = new System.Collections.Generic.List<Unit>();
            unitList4.Add(new Thief());
            unitList4.Add(new Thief());
            unitList4.Add(new Thief());
            unitList4.Add(new Thief());
            unitList4.Add(new Thief());
            foreach (var unit in unitList4) unit.owner = GameManager.emperorList[3];

            // An Opening clip plays once, and MusicManager switches to the matching Loop clip when
            // it ends.
            MusicManager.SetMusic(MusicClipName.BossBattleOpening);
            CombatManager.InitCombat(unitList1, unitList2, unitList3, unitList4);

            // Places the cursor at tile (7, 5) and lights it, which relies on GetTileAt returning
            // a tile there once combat has been set up.
            currentLocation = new Vector2(7, 5);
            GridManager.GetTileAt(currentLocation).HighlightTile();
        }
    }

    void CheckZoom(float amount) {
        // Positive scroll zooms in, negative zooms out, and zero does nothing.
        if (amount > 0) CameraMovement.ZoomIn(); else if (amount < 0) CameraMovement.ZoomOut();
    }

    void MoveCamera() {
        // Skips panning until a map exists, since MoveCameraByVector clamps against the map's
        // dimensions. A full stick deflection of 1 becomes 0.008 here, before CameraMovement
        // scales it by its speed and zoom.
        if (GridManager.mapLayout != null) CameraMovement.MoveCameraByVector(new Vector2(cameraMovement.x * cameraMoveSpeed, cameraMovement.y * cameraMoveSpeed));
    }

    void ZoomToTile() {
        Camera.main.transform.position = currentLocation;
    }
}
