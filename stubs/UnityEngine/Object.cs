// Stand-in for the Unity engine: objects, game objects, components and transforms, with Unity's
// rules for null and destroyed objects, the hierarchy, RequireComponent and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects live in lists owned by Host: roots holds parentless game objects, behaviours holds
    /// those the frame loop calls, and the destroyed flag makes dead objects compare equal to null.
    /// Instantiate first builds the copied tree and a map from originals to clones. It then copies
    /// field values through Remap, so references into the tree point at clones, and only then
    /// activates the copy. Transforms store local values and derive world ones by walking up their
    /// parents.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) { if (o) Host.destroyQueue.Add(o); }

        public static void DontDestroyOnLoad(Object o) { ((o as Component) ? ((Component)o).gameObject : (GameObject)o).kept = true; }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in Host.roots.ToArray())
                foreach (GameObject go in root.Tree())
                    if (go.activeInHierarchy && go.GetComponent(type)) return go.GetComponent(type);
            return null;
        }

        /// <summary>
        /// Copies the tree of objects and components. Public and [SerializeField] fields are copied,
        /// [Serializable] classes and lists by value; references inside the tree point at the copy.
        /// The copy wakes once it is in place.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = (original as Component) ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(source, parent, map);
            copy.name = source.name + "(Clone)";
            if (parent == null) Host.roots.Add(copy);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform))
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                                f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            if (copy.activeInHierarchy) Host.Activate(copy);
            return (original as Component) ? (Object)copy.GetComponent(original.GetType()) : copy;
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, parent);
            go.activeSelf = source.activeSelf;
            go.tag = source.tag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component clone = go.Attach((Component)Activator.CreateInstance(c.GetType()));
                    map[c] = clone;
                    if (c is Behaviour)
                    {
                        ((Behaviour)clone).isEnabled = ((Behaviour)c).isEnabled;
                        Host.behaviours.Add((Behaviour)clone);
                    }
                }
            foreach (Transform child in source.transform) Copy(child.gameObject, go.transform, map);
            return go;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array)
            {
                Array a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in (IList)value) list.Add(Remap(o, map));
                return list;
            }
            Type type = value == null ? null : value.GetType();
            if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(value is string) && !(value is Delegate))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, asset;
        public bool activeSelf { get; internal set; }
        /// <summary>
        /// Any string is accepted as a tag; Unity throws for a tag not defined in its tag list when
        /// one is set or searched for.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name = "New Game Object") : this(name, null) { Host.roots.Add(this); }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            Attach(transform);
            if (parent != null) transform.SetParentKeepLocal(parent);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy) Host.Activate(this);
            else if (was) Host.Deactivate(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the components named by [RequireComponent] first, then wakes the new one if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!GetComponent(r.type)) AddComponent(r.type);
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (c is Behaviour && !asset) Host.behaviours.Add((Behaviour)c);
            if (activeInHierarchy && c is Behaviour) Host.Wake((Behaviour)c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

        /// <summary>Calls the method of that name, public or not, on every component that has it.</summary>
        public void SendMessage(string methodName)
        {
            // A name no component has is silently ignored; Unity's SendMessage logs an error that
            // the message has no receiver unless told not to require one.
            foreach (Component c in components.ToArray()) Host.Send(c, methodName);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindActive(go => go.tag == tag); }

        /// <summary>
        /// Only whole names match, so a path such as "A/B" finds nothing; Unity's GameObject.Find
        /// also accepts a '/' path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return FindActive(go => go.name == name); }

        private static GameObject FindActive(Func<GameObject, bool> match)
        {
            foreach (GameObject root in Host.roots.ToArray())
                foreach (GameObject go in root.Tree())
                    if (go.activeInHierarchy && match(go)) return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (value && gameObject.activeInHierarchy) Host.Wake(this);
                if (!value && live) Host.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return live; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now, the rest on the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Like Unity, a new parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            // Only world position and rotation are kept; localScale is left as it was, so world
            // scale changes under a scaled parent, whereas Unity also adjusts localScale to keep
            // it.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentKeepLocal(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            Detach();
            parentTransform = value;
            if (value != null) value.children.Add(this);
            else if (!gameObject.asset) Host.roots.Add(gameObject);
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.roots.Remove(gameObject);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, v = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }
}
