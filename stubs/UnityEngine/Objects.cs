// A plain stand-in for Unity's engine API (UnityEngine), not Unity itself: objects, components, transforms and
// MonoBehaviour, written from the calls that the scripts in src/ make. Engine.cs runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects get a rising serial number as instance ID, and each GameObject starts with a
    /// Transform as its first component. A GameObject made in the scene joins Engine.roots until a
    /// parent takes it. Instantiate copies a hierarchy into a map from originals to copies, then
    /// repoints the copies' fields into that map, adds the copy as a root and wakes it.
    /// </summary>
    public class Object
    {
        static int serial;
        readonly int instanceID = ++serial;
        public string name;
        internal bool destroyed;

        public int GetInstanceID() => instanceID;

        // A copy of the object with its children and components, references inside it pointing at the copies.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(copies);
            foreach (var component in copies.Values.OfType<Component>()) component.Remap(copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.roots.Add(copy);
            Engine.Wake(copy);
            return (T)copies[original];
        }

        /// <summary>
        /// A component given here is passed on as null, since only a GameObject survives the cast,
        /// unlike Unity, whose Destroy removes the component itself.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj as GameObject, t);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.ActiveObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed &&
            (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name, false) { tag = tag, activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.local = transform.local;
            copy.transform.rotation = transform.rotation;
            foreach (var component in components.Skip(1))
            {
                var clone = component.Clone(copy);
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in transform.children)
            {
                var childCopy = child.gameObject.Copy(copies);
                childCopy.transform.parent = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal void Remove()
        {
            if (transform.parent != null) transform.parent.children.Remove(transform);
            else Engine.roots.Remove(this);
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            destroyed = true;
            foreach (var component in components) component.destroyed = true;
            foreach (var child in transform.children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            clone.awoken = clone.started = false;
            return clone;
        }

        // Fields that point into the copied hierarchy point at the copies, as Unity's Instantiate does.
        internal void Remap(Dictionary<Object, Object> copies)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                                     System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(this);
                    if (value is Object o && copies.TryGetValue(o, out var copy)) field.SetValue(this, copy);
                    else if (value is Object[] array && array.Any(copies.ContainsKey))
                    {
                        var mapped = (Object[])array.Clone();
                        for (int i = 0; i < mapped.Length; i++)
                            if (mapped[i] != null && copies.TryGetValue(mapped[i], out var element)) mapped[i] = element;
                        field.SetValue(this, mapped);
                    }
                }
        }
    }

    public class Transform : Component
    {
        internal Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; internal set; }

        public Vector3 position
        {
            // The world position adds only the parent's position and ignores its rotation, unlike
            // Unity, which also applies the parent's rotation and scale.
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched, by whole name, unlike Unity, which also accepts a path
        /// through the hierarchy.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void SetParent(Transform newParent)
        {
            var world = position;
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(gameObject);
            position = world;
        }

        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
        public void Translate(Vector3 translation) => position = position + translation;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Returns nothing, unlike Unity, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, Engine.AnyInstance);
            if (method == null) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            else Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation { }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The required type is ignored and AddComponent never reads this attribute, unlike Unity,
    /// which adds the required component as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
