// Stand-in for the engine's core objects: Object, GameObject, Component, Transform, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // The engine's null rule: a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => a is null ? !Alive(b) : b is null ? !Alive(a) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o == null ? destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj)
        {
            if (Alive(obj)) Engine.destroyQueue.Add(obj);
        }

        // Only layout prefabs are instantiated: a fresh copy built from the same layout.
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (!(g is null)) g.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool inScene, keep, self = true;
        internal JObject layout;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            inScene = !Engine.prefabMode;
            if (inScene) Engine.objects.Add(this);
            Engine.creating = this;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            comps.Add(transform);
            if (inScene) Engine.comps.Add(transform);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent, and deactivating sends nothing at all. Unity sends
        /// these to enabled behaviours when activation changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Engine.creating = this;
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.creating = null;
            c.gameObject = this;
            comps.Add(c);
            if (inScene)
            {
                Engine.comps.Add(c);
                Engine.Awaken(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // Self included; inactive objects are skipped unless asked for.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.comps.OfType<T>());
            foreach (var t in g.transform.children) Collect(t.gameObject, list, inactive);
        }

        /// <summary>
        /// Matches only the object's own name, whereas Unity also accepts a path with '/'
        /// separators.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        protected Component() { gameObject = Engine.creating; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        // World position: parent's world position plus local (no rotation or scale).
        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }

        public Transform parent => _parent;

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.AwakeTree(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Does nothing for a root object, whereas Unity also reorders root objects in the scene.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (_parent is null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        // "a/b" path through direct children, inactive ones included.
        public Transform Find(string path)
        {
            var t = this;
            foreach (var s in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == s)) is null) return null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => false;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal long frame;
        internal Func<bool> wait;
        internal bool done;
    }
}
