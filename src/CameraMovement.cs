using UnityEngine;
using UnityEngine.InputSystem;

public class CameraMovement : MonoBehaviour {
    public static float moveSpeed = 3f;
    public static bool isDragging = false;

    static PerfectPixelWithZoom ppwz;
    static Vector2 clickPosition, cameraPosition;

    void Start() {
        // Keeps the game updating and music playing while the window is out of focus.
        Application.runInBackground = true; // so it doesnt look bad if we alt tab
        ppwz = GetComponent<PerfectPixelWithZoom>();
    }

    void Update() {
        if (isDragging) Dragged();
    }

    public static void ZoomIn() => ppwz.ZoomIn();

    public static void ZoomOut() => ppwz.ZoomOut();

    public static void Clicked() {
        clickPosition = Camera.main.ScreenToViewportPoint(Mouse.current.position.ReadValue());
        cameraPosition = Camera.main.transform.position;
        isDragging = true;
    }

    public static void StoppedClicking() {
        isDragging = false;
    }

    public static void Dragged() { // drag is triggered on mouse position
        Vector2 camPointAtDrag = Camera.main.ScreenToViewportPoint(Mouse.current.position.ReadValue());
        float zoomValue = Camera.main.orthographicSize; // camera zoom value based on the zoom level

        // The offset is in viewport units scaled by orthographic size, so a drag moves the same
        // share of the screen at any zoom; vertical is damped by 0.8.
        Vector2 newPos = new Vector2((clickPosition.x - camPointAtDrag.x) * moveSpeed * zoomValue, (clickPosition.y - camPointAtDrag.y) * moveSpeed * 0.8f * zoomValue);
        // Keeps the camera centre within 0 and the map size in tiles on each axis; z stays -10 so
        // it stays in front of the map.
        Camera.main.transform.position = new Vector3(Mathf.Clamp(cameraPosition.x + newPos.x, 0, GridManager.mapLayout.GetLength(0)), Mathf.Clamp(cameraPosition.y + newPos.y, 0, GridManager.mapLayout.GetLength(1)), -10f);
    }

    public static void MoveCameraByVector(Vector2 movement) {
        // A local, so a drag in progress keeps the camera position it started from.
        Vector2 cameraPosition = Camera.main.transform.position;
        float zoomValue = Camera.main.orthographicSize; // camera zoom value based on the zoom level

        // Scaled by zoom so panning feels the same speed at every zoom level.
        Vector2 finalMovementVector = new Vector2(movement.x * moveSpeed * zoomValue, movement.y * moveSpeed * zoomValue);
        Camera.main.transform.position = new Vector3(Mathf.Clamp(cameraPosition.x + finalMovementVector.x, 0, GridManager.mapLayout.GetLength(0)), Mathf.Clamp(cameraPosition.y + finalMovementVector.y, 0, GridManager.mapLayout.GetLength(1)), -10f);
    }
}
