// Stand-in for Unity's UI and event system packages (not Unity's code): menu buttons, and the
// pointer routed to the object under the mouse, with only the members that the game and its host
// call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine.UI {
    public class Button : Component {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ForEach(Engine.Guard);
        }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    /// <summary>
    /// Each frame finds the active scene object with a pointer handler under the mouse (a one-tile
    /// square round its position) and sends it enter and exit; the host presses and releases.
    /// </summary>
    public static class EventSystem {
        static GameObject hovered, pressed;

        internal static void Reset() => hovered = pressed = null;

        internal static void Process() {
            if (Camera.main == null) return;
            Vector2 point = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            GameObject target = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.inScene && o.GetComponent<IPointerEnterHandler>() != null
                && Mathf.Abs(o.transform.position.x - point.x) <= 0.5f && Mathf.Abs(o.transform.position.y - point.y) <= 0.5f);
            if (target == hovered) return;
            Send<IPointerExitHandler>(hovered, h => h.OnPointerExit(Data()));
            hovered = target;
            Send<IPointerEnterHandler>(hovered, h => h.OnPointerEnter(Data()));
        }

        public static void PointerDown() {
            pressed = hovered;
            Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(Data()));
        }

        /// <summary>The release goes to the object that was pressed, as in Unity.</summary>
        public static void PointerUp() {
            Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(Data()));
            pressed = null;
        }

        static PointerEventData Data() => new PointerEventData { position = Mouse.current.position.ReadValue() };

        static void Send<T>(GameObject target, Action<T> send) {
            if (target == null) return;
            foreach (T handler in target.GetComponents<T>()) Engine.Guard(() => send(handler));
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene();
    }

    public struct Scene {
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.transform.parent is null && o.inScene).ToArray();
    }
}
