// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform, RectTransform): plain and headless, with Unity
// null, the life cycle messages and prefab cloning that the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        /// <summary>
        /// Marks the root of a child's hierarchy as kept, whereas Unity only warns and keeps
        /// nothing when given a non-root object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Engine.GameObjectOf(target).transform.Root.gameObject.kept = true;

        public static T FindObjectOfType<T>() where T : Object => (T)Engine.Find(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.Find(type).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        public string tag = "Untagged";
        /// <summary>Layer 2, Ignore Raycast, gets no mouse messages.</summary>
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.Root.gameObject.prefab;

        /// <summary>Host side: takes this object and its children out of the scene as a template.</summary>
        public GameObject MakePrefab()
        {
            prefab = true;
            return this;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Engine.Behaviours(this).Where(b => b.gameObject.activeInHierarchy).ToList();
            active = value;
            if (!InScene || Engine.loading) return;
            if (value)
                foreach (var b in Engine.Behaviours(this)) Engine.Activate(b);
            else
                foreach (var b in before) Engine.Deactivate(b);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                var old = transform;
                transform = (Transform)Activator.CreateInstance(type, true);
                transform.CopyFrom(old);
                components[components.IndexOf(old)] = transform;
                transform.gameObject = this;
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            c.OnAdded();
            if (InScene && !Engine.loading && activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        /// <summary>The object itself is searched whether active or not, its children only while active.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Hierarchy().Where(t => includeInactive || t == transform || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        /// <summary>
        /// Inactive parents are searched too; Unity's GetComponentInParent without includeInactive
        /// skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// An unknown tag gives null in this stub, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject != null ? gameObject.name : base.name; set => base.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual void OnAdded() { }
        internal virtual void EngineAwake() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || !gameObject.activeInHierarchy || !gameObject.InScene) return;
                if (value) Engine.Send(this, "OnEnable");
                else Engine.Send(this, "OnDisable");
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        internal void CopyFrom(Transform other)
        {
            local = other.local;
            localScale = other.localScale;
            rotation = other.rotation;
            parentTransform = other.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var c in children) c.parentTransform = this;
        }

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            // The world position is the sum of the local offsets only, ignoring the parent's
            // rotation and scale, which Unity's Transform applies; rotation and localScale are
            // likewise never combined with the parent's.
            get => parentTransform != null ? parentTransform.position + local : local;
            set => local = parentTransform != null ? value - parentTransform.position : value;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public void SetParent(Transform newParent)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;
        internal IEnumerable<Transform> Hierarchy() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Hierarchy()));
        internal bool IsAncestorOf(Transform t)
        {
            for (var p = t.parentTransform; p != null; p = p.parentTransform)
                if (p == (object)this) return true;
            return false;
        }

        public void Translate(Vector3 translation) => position += translation;
    }

    public class RectTransform : Transform { }
}
