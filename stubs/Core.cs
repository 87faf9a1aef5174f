// Stand-in for the Unity engine's scene graph and frame loop (not Unity's code): objects,
// components, transforms, prefab copies, destruction and the Awake/Start/Update calls, with only
// the members that the game and its host call. Engine is the host's side of it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) {
            bool aIsNull = a is null || a.destroyed, bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the object with its children and components at that position under that parent.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
            GameObject copy = Copy(original, parent);
            copy.transform.position = position;
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            GameObject copy = new GameObject(original.name) { active = original.active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component component in original.components.Where(c => c is not Transform)) {
                Component copied = (Component)Activator.CreateInstance(component.GetType());
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copied, field.GetValue(component));
                copy.Attach(copied);
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        internal virtual void Remove() => destroyed = true;
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>In the scene, as opposed to part of a prefab asset registered for Resources.</summary>
        internal bool inScene => transform.parent is null ? !isAsset : transform.parent.gameObject.inScene;

        public void SetActive(bool value) {
            active = value;
            Engine.Wake(this);
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Engine.Wake(this);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Active scene objects only.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.inScene);

        internal override void Remove() {
            base.Remove();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
            foreach (Component component in components) component.destroyed = true;
            transform.SetParent(null);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Transform parent => parentTransform;
        public int childCount => children.Count;

        /// <summary>World position: a child moves with its parent.</summary>
        public Vector3 position {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>Keeps the world position, as Unity does by default.</summary>
        public void SetParent(Transform newParent) {
            Vector3 worldPosition = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
        }

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls Awake, Start or Update when the script has one; an exception is logged, as Unity does.</summary>
        internal void SendMessage(string message) {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method)) {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[(GetType(), message)] = method;
            }
            if (method != null) Engine.Guard(() => method.Invoke(this, null));
        }
    }

    /// <summary>
    /// The host's side of the stand-in: it resets the scene, registers prefab assets, runs frames
    /// and reads whether the game asked to quit.
    /// </summary>
    public static class Engine {
        public const int FramesPerSecond = 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int frameCount;

        public static bool quitRequested { get; internal set; }

        public static void Reset() {
            objects.Clear();
            destroyQueue.Clear();
            frameCount = 0;
            quitRequested = false;
            Resources.prefabs.Clear();
            InputSystem.InputSystem.Reset();
            EventSystems.EventSystem.Reset();
        }

        /// <summary>Takes the object out of the scene as a prefab asset that Resources.Load finds under path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab) {
            prefab.isAsset = true;
            Resources.prefabs[path] = prefab;
        }

        /// <summary>One frame: time moves on, the pointer is routed, then Start and Update run, then destroyed objects leave.</summary>
        public static void Step() {
            frameCount++;
            EventSystems.EventSystem.Process();
            List<MonoBehaviour> scripts = objects.Where(o => o.activeInHierarchy && o.inScene).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started)) {
                script.started = true;
                script.SendMessage("Start");
            }
            foreach (MonoBehaviour script in scripts)
                if (!script.destroyed && script.gameObject.activeInHierarchy) script.SendMessage("Update");
            foreach (Object obj in destroyQueue.ToList()) obj.Remove();
            destroyQueue.Clear();
        }

        /// <summary>Awake for the object's scripts, and its children's, once they are active in the scene.</summary>
        internal static void Wake(GameObject gameObject) {
            if (!gameObject.activeInHierarchy || !gameObject.inScene) return;
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList()) {
                script.awoken = true;
                script.SendMessage("Awake");
            }
            foreach (Transform child in gameObject.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Guard(Action action) {
            try { action(); }
            catch (Exception e) {
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
            }
        }
    }
}
