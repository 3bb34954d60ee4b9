// Stand-in for the Unity engine's player loop: the frame (triggers, mouse messages, Start and
// Update, coroutines, animators, sounds, tweens, deferred destruction, scene loads), instantiation
// of prefabs and message sending. Engine is the host side that the console player drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public abstract class CustomYieldInstruction : YieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float seconds) => until = Engine.realtime + seconds;
        public override bool keepWaiting => Engine.realtime < until - 1e-6;
    }

    public static class Engine
    {
        /// <summary>
        /// Every frame advances real time by exactly one sixtieth of a second, whereas Unity's
        /// deltaTime follows the measured frame time.
        /// </summary>
        const float FrameSeconds = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object target, double due)> doomed = new List<(Object, double)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();
        static Collider2D hovered;
        internal static bool loading;
        internal static double time, realtime;
        internal static int frameCount;
        internal static event Action Late;
        internal static event Action Cleared;

        /// <summary>Host side: empties the world for a new run.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            touching.Clear();
            hovered = null;
            time = realtime = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            Input.Clear();
            Application.quitting = false;
            Screen.fullScreen = true;
            Cleared?.Invoke();
        }

        /// <summary>Host side: runs one frame.</summary>
        public static void Frame()
        {
            frameCount++;
            realtime += FrameSeconds;
            Time.deltaTime = FrameSeconds * Time.timeScale;
            time += Time.deltaTime;

            // Start comes before a behaviour's first physics, mouse or Update message.
            Each(b => Begin(b));
            Triggers();
            Mouse();
            Each(b =>
            {
                if (Begin(b)) Send(b, "Update");
            });
            foreach (var c in coroutines.ToList())
                if (!c.done && Ready(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var a in Find(typeof(Animator)).Cast<Animator>().ToList()) a.Advance();
            Late?.Invoke();

            SceneManagement.SceneManager.LoadPending();
            var due = doomed.Where(d => d.due <= time + 1e-6).ToList();
            doomed.RemoveAll(due.Contains);
            foreach (var d in due) DestroyNow(d.target);
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene);

        static bool Begin(MonoBehaviour b)
        {
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Each(Action<MonoBehaviour> call)
        {
            foreach (var b in SceneObjects().ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) call(b);
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            foreach (var g in objects)
                if (g.InScene && g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (type.IsInstanceOfType(c)) yield return c;
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static IEnumerable<Behaviour> Behaviours(GameObject g) =>
            g.transform.Hierarchy().SelectMany(t => t.gameObject.components.OfType<Behaviour>().ToList());

        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                b.EngineAwake();
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void Deactivate(Behaviour b)
        {
            if (b.awoken && b.enabled) Send(b, "OnDisable");
            if (b is MonoBehaviour m) StopCoroutines(m);
        }

        /// <summary>Runs Awake and OnEnable on every active behaviour of a newly built scene.</summary>
        internal static void AwakeScene(int from)
        {
            foreach (var g in objects.Skip(from).ToList())
                if (g.InScene && g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Activate(c);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a script's message by name, as the engine does; an exception is logged.</summary>
        internal static bool Send(Component target, string message, object argument = null)
        {
            var m = Method(target.GetType(), message);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(argument, ps[0].ParameterType) };
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
            return true;
        }

        static object Convert(object value, Type type) =>
            value == null || type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, type);

        internal static void Log(Exception e) =>
            Debug.Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        internal static bool SendMessage(GameObject g, string message, object argument = null)
        {
            bool received = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) received |= Send(b, message, argument);
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive or destroyed owner gives null with nothing logged, whereas Unity logs an
            // error when a coroutine is started on an inactive object.
            if (routine == null || !owner.gameObject.activeInHierarchy || owner.destroyed) return null;
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return false;
            }
            if (c.frame >= frameCount) return false;
            if (c.wait is CustomYieldInstruction custom) return !custom.keepWaiting;
            return time >= c.until - 1e-6;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Log(e);
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            // Only WaitForSeconds and CustomYieldInstruction hold a coroutine back; any other
            // yielded value, including another Coroutine, resumes it on the next frame, whereas
            // Unity waits for a yielded Coroutine to finish.
            c.until = c.wait is WaitForSeconds w ? time + w.seconds : 0;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (!ReferenceEquals(target, null)) doomed.Add((target, time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (target is Component c && !(target is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is Behaviour b && c.gameObject.activeInHierarchy) Deactivate(b);
                if (c is Behaviour awake && awake.awoken) Send(c, "OnDestroy");
                return;
            }
            DestroyAll(new[] { GameObjectOf(target) });
        }

        internal static void DestroyAll(IEnumerable<GameObject> roots)
        {
            var all = roots.SelectMany(g => g.transform.Hierarchy()).Select(t => t.gameObject).Where(g => !g.destroyed).ToList();
            var live = all.ToDictionary(g => g, g => g.activeInHierarchy);
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            foreach (var g in all)
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                {
                    if (live[g]) Deactivate(b);
                    if (b.awoken) Send(b, "OnDestroy");
                }
            foreach (var g in all)
            {
                if (g.transform.parent != null && !g.transform.parent.destroyed) g.transform.parent.children.Remove(g.transform);
                objects.Remove(g);
            }
        }

        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            int from = objects.Count;
            var root = CloneTree(source.transform, null, map);
            root.transform.position = source.transform.position;
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            place(root.transform);
            if (!loading) AwakeScene(from);
            return (T)map[original];
        }

        static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.gameObject.name) { tag = source.gameObject.tag, layer = source.gameObject.layer, active = source.gameObject.active };
            map[source.gameObject] = g;
            foreach (var c in source.gameObject.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform) g.AddComponent<RectTransform>();
                    map[c] = g.transform;
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
            }
            g.transform.localPosition = source.localPosition;
            g.transform.localScale = source.localScale;
            g.transform.rotation = source.rotation;
            if (parent != null)
            {
                g.transform.SetParent(parent);
                g.transform.localPosition = source.localPosition;
            }
            foreach (var child in source.children) CloneTree(child, g.transform, map);
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "awoken" && f.Name != "started") f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IEnumerable e when !(value is string) && value.GetType().IsGenericType:
                    // Generic collections are copied shallowly, so object references inside a List
                    // keep pointing at the original objects, whereas Unity remaps such references
                    // in serialized lists to the cloned hierarchy.
                    return Activator.CreateInstance(value.GetType(), e);
                default:
                    return value;
            }
        }

        static void Triggers()
        {
            var colliders = Find(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || a.transform.IsAncestorOf(b.transform) || b.transform.IsAncestorOf(a.transform)) continue;
                    if (a.Overlaps(b)) now[(a, b)] = true;
                }
            foreach (var pair in now.Keys)
                Touch(pair, touching.ContainsKey(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching.Keys.Where(p => !now.ContainsKey(p)).ToList())
                if (!pair.Item1.destroyed && !pair.Item2.destroyed) Touch(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Touch((Collider2D a, Collider2D b) pair, string message)
        {
            Report(pair.a, message, pair.b);
            Report(pair.b, message, pair.a);
        }

        static void Report(Collider2D collider, string message, Collider2D other)
        {
            SendMessage(collider.gameObject, message, other);
            var body = collider.GetComponentInParent<Rigidbody2D>();
            if (body && body.gameObject != collider.gameObject) SendMessage(body.gameObject, message, other);
        }

        static void Mouse()
        {
            var camera = Camera.main;
            if (camera == null) return;
            Vector2 point = camera.ScreenToWorldPoint(Input.mousePosition);
            var hit = Find(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled && c.gameObject.layer != 2 && c.Contains(point))
                .OrderBy(c => c.Area).FirstOrDefault();
            if (hit != hovered)
            {
                if (hovered) MouseMessage(hovered, "OnMouseExit");
                if (hit) MouseMessage(hit, "OnMouseEnter");
                hovered = hit;
            }
            if (!hit) return;
            MouseMessage(hit, "OnMouseOver");
            // Only OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDown are sent; Unity also
            // sends OnMouseDrag, OnMouseUp and OnMouseUpAsButton.
            if (Input.GetMouseButtonDown(0)) MouseMessage(hit, "OnMouseDown");
        }

        static void MouseMessage(Collider2D c, string message)
        {
            foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && !b.destroyed) Send(b, message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A settable field here; in Unity deltaTime is a read-only property that the engine sets.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time => (float)Engine.time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName; }
}
