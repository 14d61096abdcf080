// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), written from the game's calls; Engine.cs runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal readonly int id = ++count;
        static int count;

        public virtual string name { get; set; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => id;

        public static void Destroy(Object obj, float t = 0) => Engine.destroyQueue.Add((obj, Time.now + t));

        public static Object FindObjectOfType(Type type)
        {
            foreach (MonoBehaviour m in Engine.behaviours)
                if (!m.destroyed && type.IsInstanceOfType(m) && m.gameObject.activeInHierarchy) return m;
            return null;
        }

        /// <summary>Copies the hierarchy and its components' fields; references into the copied
        /// hierarchy point at the copies. Awake and OnEnable run once the whole copy exists.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            Engine.building++;
            GameObject copy = Copy(original, map, null);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // Every instance field is copied, private ones included, unless marked
                // NonSerialized, and Lists and arrays of non-Object elements are shared with the
                // original, not duplicated; Unity copies only serialized fields (public or marked
                // SerializeField), leaves other private fields at their defaults and gives the
                // copy its own lists and arrays.
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(pair.Value, MapValue(f.GetValue(pair.Key), map));
            }
            Engine.building--;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject o, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(parent == null ? o.name + "(Clone)" : o.name) { layer = o.layer, tag = o.tag };
            g.active = o.active;
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.parent = parent;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localRotation = o.transform.localRotation;
            g.transform.localScale = o.transform.localScale;
            foreach (Component c in o.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                map[c] = n;
                g.Attach(n);
            }
            foreach (Transform child in o.transform.children) Copy(child.gameObject, map, g.transform);
            return g;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (!(value is Object[] a)) return value;
            Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a[i], map), i);
            return copy;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Turning an object off here only stops its behaviours' coroutines and sends no
            // OnDisable, whereas Unity calls OnDisable on each enabled behaviour that goes
            // inactive.
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy == was) return;
            if (value) Engine.Wake(this);
            else foreach (MonoBehaviour m in Behaviours()) Engine.StopCoroutines(m, null);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (!(c is MonoBehaviour m)) return;
            Engine.behaviours.Add(m);
            if (Engine.building == 0 && activeInHierarchy) Engine.Wake(m);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        /// <summary>Depth first over this object and its children, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>The behaviours of this object and of its active descendants, in order.</summary>
        internal List<MonoBehaviour> Behaviours(List<MonoBehaviour> into = null)
        {
            into = into ?? new List<MonoBehaviour>();
            foreach (Component c in components) if (c is MonoBehaviour m) into.Add(m);
            foreach (Transform child in transform.children) if (child.gameObject.active) child.gameObject.Behaviours(into);
            return into;
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour m in Behaviours())
            {
                // RequireReceiver throws at the first behaviour lacking the method, even if
                // another behaviour has it; Unity only logs an error when no behaviour at all
                // receives the message.
                if (Engine.Method(m.GetType(), methodName) != null) Engine.Call(m, methodName, parameter);
                else if (options == SendMessageOptions.RequireReceiver) throw new MissingMethodException(m.GetType().Name, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            // Only a whole-name match is found; Unity's Find also takes a path with slashes, such
            // as a parent's name, a slash and a child's name.
            foreach (GameObject g in Engine.objects) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            // A tag no object uses simply gives an empty array here, whereas Unity throws for a
            // tag not defined in its tag list.
            foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) found.Add(g);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                // Enabling sends OnEnable only once Awake has run, and disabling sends nothing;
                // Unity calls OnDisable when an enabled behaviour on an active object is switched
                // off.
                if (value && this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Engine.Call(m, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.now + time));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wake;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Local pose under the parent; rotation and position compose, scale is kept apart.</summary>
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }

        public Transform parent
        {
            get => par;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                par?.children.Remove(this);
                par = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => par == null ? localPos : par.position + par.rotation * localPos;
            set => localPos = par == null ? value : par.rotation.Inverse() * (value - par.position);
        }

        public Quaternion rotation
        {
            get => par == null ? localRot : par.rotation * localRot;
            set => localRot = par == null ? value : par.rotation.Inverse() * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }
}
