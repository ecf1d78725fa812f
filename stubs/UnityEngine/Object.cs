// A stand-in for the Unity engine, not the engine: the objects, components and frame loop
// that this game's scripts use, doing their work plainly so that the scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here, because a component fails the cast; Unity's
            // Destroy also removes single components.
            Engine.Destroyed.Add((GameObject)obj);
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and the clone's behaviours get no OnEnable,
            // unlike Unity, which sends it to an active clone's enabled behaviours.
            return ((GameObject)original).Clone(null);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> Scene = new List<GameObject>();
        internal List<Component> Components = new List<Component>();
        private bool active = true;

        public string name;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name = "", params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (Type type in components)
                AddComponent(type);
            Scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// Switching off sends nothing here, unlike Unity, which sends OnDisable to the enabled
        /// behaviours that go inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Enable(this);
        }

        private static void Enable(GameObject go)
        {
            foreach (Behaviour b in go.Components.OfType<Behaviour>().Where(b => b.enabled))
                Engine.Send(b, "OnEnable");
            foreach (Transform child in go.transform.children.Where(c => c.gameObject.active))
                Enable(child.gameObject);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // A RectTransform takes the place of the Transform, as on UI objects.
            if (c is Transform)
            {
                Components.Remove(transform);
                Components.Insert(0, transform = (Transform)c);
            }
            else
                Components.Add(c);

            // Public fields are left as the engine's serializer leaves them.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
            {
                if (f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(UnityEvent))
                    f.SetValue(c, new UnityEvent());
            }

            if (c is Behaviour && activeInHierarchy)
                Engine.Send((Behaviour)c, "OnEnable");
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Clone(Transform parent)
        {
            var go = new GameObject(name) { tag = tag, layer = layer, active = active };
            go.Components = Components.Select(c => c.Copy(go)).ToList();
            go.transform = go.GetComponent<Transform>();
            go.transform.children = new List<Transform>();
            go.transform.parent = null;
            go.transform.SetParent(parent, false);
            foreach (Transform child in transform.children)
                child.gameObject.Clone(go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider2D collider2D
        {
            get { return GetComponent<Collider2D>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.Components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity, which by default returns only
        /// components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public T GetComponentInParent<T>() where T : Component
        {
            return GetComponent<T>() ?? (transform.parent == null ? null : transform.parent.GetComponentInParent<T>());
        }

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour)
                ((MonoBehaviour)c).started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Parents add only their position, unlike Unity, where a parent's rotation and scale also
        /// shape the world position.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent != null)
                parent.children.Remove(this);
            parent = p;
            if (p != null)
                p.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            // Disabling sends nothing here, unlike Unity, which sends OnDisable.
            set
            {
                bool enabling = value && !isEnabled;
                isEnabled = value;
                if (enabling && gameObject.activeInHierarchy)
                    Engine.Send(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class DisallowMultipleComponent : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, unlike Unity, which adds the required component along with the one
        /// that asks for it.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    // The host's side: the frame loop that the engine runs, the level loader, and the quit request.
    public static class Engine
    {
        internal static List<GameObject> Destroyed = new List<GameObject>();

        public static Action<string> LevelLoader;
        public static bool QuitRequested;

        public static void Frame()
        {
            Graphics.Drawn.Clear();
            Gizmos.Cubes.Clear();
            Run("Start", false);
            Run("Update", true);
            Run("LateUpdate", true);
            foreach (GameObject go in Destroyed)
            {
                go.transform.SetParent(null);
                Drop(go);
            }
            Destroyed.Clear();
            Input.Clear();
        }

        private static void Drop(GameObject go)
        {
            GameObject.Scene.Remove(go);
            foreach (Transform child in go.transform.children)
                Drop(child.gameObject);
        }

        private static bool Runs(Behaviour b)
        {
            return Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true);
        }

        private static void Run(string message, bool started)
        {
            var live = GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => b.started == started && Runs(b)))
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, message);
                }
            }
        }

        // Sends a message by name, private ones included, to the most derived method that has it.
        internal static void Send(Behaviour b, string message)
        {
            if (!Runs(b))
                return;
            for (Type t = b.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
