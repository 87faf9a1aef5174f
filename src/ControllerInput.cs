using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as Unity generates them from the input actions asset: map Input for
/// the gamepad cursor, turns and camera stick, map Camera for zoom; one binding each.
/// </summary>
public class ControllerInput {
    public InputActions Input { get; } = new InputActions();
    public CameraActions Camera { get; } = new CameraActions();

    public class InputActions : InputActionMap {
        public readonly InputAction StartGame, TriggerAction, EndTurn, MoveUp, MoveDown, MoveLeft, MoveRight, CameraMove, ZoomToTile;

        public InputActions() {
            StartGame = AddAction("StartGame", "<Gamepad>/start");
            TriggerAction = AddAction("TriggerAction", "<Gamepad>/buttonSouth");
            EndTurn = AddAction("EndTurn", "<Gamepad>/buttonNorth");
            MoveUp = AddAction("MoveUp", "<Gamepad>/dpad/up");
            MoveDown = AddAction("MoveDown", "<Gamepad>/dpad/down");
            MoveLeft = AddAction("MoveLeft", "<Gamepad>/dpad/left");
            MoveRight = AddAction("MoveRight", "<Gamepad>/dpad/right");
            CameraMove = AddAction("CameraMove", "<Gamepad>/leftStick");
            ZoomToTile = AddAction("ZoomToTile", "<Gamepad>/leftStickPress");
        }
    }

    public class CameraActions : InputActionMap {
        public readonly InputAction Zoom, ZoomIn, ZoomOut;

        public CameraActions() {
            Zoom = AddAction("Zoom", "<Mouse>/scroll/y");
            ZoomIn = AddAction("ZoomIn", "<Gamepad>/rightShoulder");
            ZoomOut = AddAction("ZoomOut", "<Gamepad>/leftShoulder");
        }
    }
}
