// Stand-in for Unity's Input System package (not Unity's code): actions bound to control paths,
// the host actuating a path, and the mouse position, with only the members that the game and its
// host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem {
    public class InputAction {
        public readonly string name;
        public readonly List<string> bindings = new List<string>();

        public InputAction(string name, string binding) {
            this.name = name;
            bindings.Add(binding);
        }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() {
            if (!InputSystem.enabledActions.Contains(this)) InputSystem.enabledActions.Add(this);
        }

        internal void Trigger(Vector2 value) {
            CallbackContext context = new CallbackContext(value);
            Action<CallbackContext> handlers = value == new Vector2(0, 0) ? canceled : performed;
            if (handlers != null) Engine.Guard(() => handlers(context));
        }

        public readonly struct CallbackContext {
            readonly Vector2 value;
            internal CallbackContext(Vector2 value) => this.value = value;

            /// <summary>A float for a button or an axis, a Vector2 for a stick.</summary>
            public T ReadValue<T>() => typeof(T) == typeof(float) ? (T)(object)value.x : (T)(object)value;
        }
    }

    public class InputActionMap {
        readonly List<InputAction> actions = new List<InputAction>();

        public InputAction AddAction(string name, string binding) {
            InputAction action = new InputAction(name, binding);
            actions.Add(action);
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
    }

    public static class InputSystem {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        internal static void Reset() {
            enabledActions.Clear();
            Mouse.current.WarpCursorPosition(new Vector2(0, 0));
        }

        /// <summary>
        /// The control at path takes value: every enabled action bound to it is performed, or
        /// canceled when the value is zero.
        /// </summary>
        public static void Actuate(string path, Vector2 value) {
            foreach (InputAction action in enabledActions.Where(a => a.bindings.Contains(path)).ToList()) action.Trigger(value);
        }
    }

    public class Mouse {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();

        /// <summary>Moves the pointer to a screen point.</summary>
        public void WarpCursorPosition(Vector2 screenPosition) => position.value = screenPosition;
    }

    public class Vector2Control {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }
}
