// Stand-in for the Unity engine (not the engine): objects, components, messages and the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// False for null and for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public override string ToString() => name;

        /// <summary>
        /// Clones the hierarchy; fields pointing inside it are pointed at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.Copy(original, null, map);
            foreach (var pair in map)
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            object v = f.GetValue(pair.Key);
                            f.SetValue(pair.Value, v is UnityEvent ? new UnityEvent() : v is Object o && map.TryGetValue(o, out Object n) ? n : v);
                        }
            Engine.Refresh(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Takes the object and its children out of the scene and out of its parent at once; scripts
        /// that have woken get OnDestroy.
        /// </summary>
        public static void Destroy(Object o)
        {
            var g = (GameObject)o;
            g.transform.SetParent(null, true);
            foreach (Component c in g.GetComponentsInChildren<Component>())
            {
                if (c is MonoBehaviour b && b.awoken)
                    Engine.Send(b, "OnDestroy", null);
                c.destroyed = c.gameObject.destroyed = true;
            }
            Engine.objects.RemoveAll(x => x.destroyed);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        internal static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { activeSelf = g.activeSelf };
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (Component k in g.components)
                if (!(k is Transform))
                {
                    var n = (Component)Activator.CreateInstance(k.GetType());
                    c.components.Add(n);
                    map[k] = n;
                }
            if (parent != null)
            {
                c.transform.parent = parent;
                parent.children.Add(c.transform);
            }
            foreach (Transform t in g.transform.children)
                Copy(t.gameObject, c.transform, map);
            return c;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// This object's components, then its children's, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    list.Add(t);
            foreach (Transform child in transform.children)
                list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }

        /// <summary>
        /// Calls the named message on every script of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool live, awoken, started;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Fills null UnityEvent fields, as loading an asset does.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var asset = new T();
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == typeof(UnityEvent) && f.GetValue(asset) == null)
                    f.SetValue(asset, new UnityEvent());
            return asset;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        /// <summary>
        /// This is a plain field here, untouched by rotation, whereas Unity derives forward from
        /// the rotation.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            // Only the parent's position is added, while Unity also applies the parent's rotation
            // and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
                position = world;
            Engine.Refresh(gameObject);
        }
    }

    /// <summary>
    /// The engine's loop, played by the start: Frame runs pending Starts, then Updates, then time.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Unity's loop also runs FixedUpdate, physics, LateUpdate and coroutines. This frame sends
        /// only Start and Update, and time always advances by the fixed deltaTime.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour b in Scripts())
                if (b && b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start", null);
                }
            foreach (MonoBehaviour b in Scripts())
                if (b && b.live && b.enabled && b.started)
                    Send(b, "Update", null);
            Time.time += Time.deltaTime;
        }

        /// <summary>
        /// Empties the scene and the stand-in's static state.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            SceneManagement.SceneManager.scenes.Clear();
            SceneManagement.SceneManager.loaded.Clear();
            Input.touches.Clear();
            Time.time = 0;
            Random.rng = new System.Random(0);
        }

        static List<MonoBehaviour> Scripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components)
                    if (c is MonoBehaviour b)
                        list.Add(b);
            return list;
        }

        /// <summary>
        /// Wakes the scripts under g that have become active (Awake once, then OnEnable).
        /// </summary>
        internal static void Refresh(GameObject g)
        {
            foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>())
            {
                bool on = b && b.gameObject.activeInHierarchy && b.enabled;
                if (on && !b.live)
                {
                    b.live = true;
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake", null);
                    }
                    Send(b, "OnEnable", null);
                }
                else if (!on)
                    b.live = false;
            }
        }

        internal static void Send(Component c, string message, object value)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length > 0 ? new[] { value } : null, null);
        }
    }
}
