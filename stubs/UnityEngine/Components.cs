// Stand-in for the Unity engine's components and services that the game's scripts use: input,
// camera, screen, cursor, application, player prefs, animator with clips and their events,
// renderers, blank art, legacy text, audio sources and 2D colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, Space, Return, LeftShift, RightShift, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];

        /// <summary>Host side: presses or releases a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressed.Add(key);
            if (!down) held.Remove(key);
        }

        /// <summary>Host side: presses or releases a mouse button from the next frame on.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down && !buttons[button]) buttonsDown[button] = true;
            if (!down && buttons[button]) buttonsUp[button] = true;
            buttons[button] = down;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            Array.Clear(buttonsDown);
            Array.Clear(buttonsUp);
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            Array.Clear(buttons);
            mousePosition = Vector3.zero;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 2.8f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        /// <summary>
        /// The result's z is always 0 here, unlike Unity, which derives it from the camera and p.z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x / Screen.width * 2 - 1) * HalfWidth,
            transform.position.y + (p.y / Screen.height * 2 - 1) * orthographicSize);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            ((p.x - transform.position.x) / HalfWidth + 1) / 2 * Screen.width,
            ((p.y - transform.position.y) / orthographicSize + 1) / 2 * Screen.height);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1600 by 900 in this stub, while Unity reports the real window size.
        /// </summary>
        public const int width = 1600, height = 900;
        public static bool fullScreen = true;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>
        /// An empty body, so the cursor never changes here, unlike Unity, which swaps the cursor
        /// image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class Application
    {
        /// <summary>Host side: set once the game has asked to quit.</summary>
        public static bool quitting;
        /// <summary>
        /// Only logs and sets quitting, while Unity closes the player and ignores the call in the
        /// editor.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("quit");
            quitting = true;
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static PlayerPrefs() => Engine.Cleared += values.Clear;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public object parameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    /// <summary>
    /// Plays the clips the host binds: a bool's clip loops while it is true, a trigger's (or a state
    /// name's, for Play) plays once, and the default clip loops otherwise. Events call the
    /// GameObject's scripts by name.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<(AnimationClip clip, string parameter, bool trigger)> bindings = new List<(AnimationClip, string, bool)>();
        AnimationClip current;
        bool once, entered;
        float clipTime, fired;

        /// <summary>
        /// Host side: parameter null binds the default clip, or with trigger the entry clip that
        /// plays once first.
        /// </summary>
        public void Bind(AnimationClip clip, string parameter = null, bool trigger = false) => bindings.Add((clip, parameter, trigger));

        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetLayerWeight(int layerIndex, float weight) => parameters["layer " + layerIndex] = weight;
        /// <summary>
        /// Here SetTrigger plays the bound clip at once, while Unity sets a parameter for the
        /// controller's transitions; SetFloat and SetLayerWeight only store values that change
        /// nothing here.
        /// </summary>
        public void SetTrigger(string name) => Play(name);
        public void Play(string stateName)
        {
            var binding = bindings.FirstOrDefault(b => b.trigger && b.parameter == stateName);
            if (binding.clip != null) Begin(binding.clip, true);
        }

        void Begin(AnimationClip clip, bool oneShot)
        {
            current = clip;
            once = oneShot;
            clipTime = 0;
            fired = -1;
        }

        internal void Advance()
        {
            if (!enabled) return;
            if (!entered)
            {
                entered = true;
                var entry = bindings.FirstOrDefault(b => b.trigger && b.parameter == null);
                if (entry.clip != null) Begin(entry.clip, true);
            }
            if (!once)
            {
                var loop = bindings.FirstOrDefault(b => !b.trigger && b.parameter != null && GetBool(b.parameter));
                if (loop.clip == null) loop = bindings.FirstOrDefault(b => !b.trigger && b.parameter == null);
                if (loop.clip != current) Begin(loop.clip, false);
            }
            if (current == null) return;
            var clip = current;
            float length = Math.Max(clip.length, 0.01f), end = clipTime + Time.deltaTime * speed;
            if (!Fire(clip, Math.Min(end, length))) return;
            if (end < length)
            {
                clipTime = fired = end;
                return;
            }
            if (once)
            {
                current = null;
                once = false;
                return;
            }
            Begin(clip, false);
            clipTime = end % length;
            if (Fire(clip, clipTime)) fired = clipTime;
        }

        bool Fire(AnimationClip clip, float upTo)
        {
            foreach (var e in clip.events.Where(e => e.time > fired && e.time <= upTo).ToList())
            {
                fired = e.time;
                Engine.SendMessage(gameObject, e.functionName, e.parameter);
                if (current != clip || destroyed) return false;
            }
            return true;
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class Texture2D : Object { }
    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material, sharedMaterial;
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteMaskInteraction maskInteraction;
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
        internal override void OnAdded() => gameObject.AddComponent<Renderer>();
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>The stand-in speaker: each sound that starts prints "sound: NAME".</summary>
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> delayed = new List<AudioSource>();
        public AudioClip clip;
        public bool playOnAwake = true;
        public float volume = 1f, pitch = 1f;
        double startAt = double.MaxValue;

        static AudioSource()
        {
            Engine.Late += () =>
            {
                foreach (var s in delayed.Where(s => s.startAt <= Engine.realtime + 1e-6).ToList())
                {
                    delayed.Remove(s);
                    if (!s.destroyed) s.Announce();
                }
            };
            Engine.Cleared += delayed.Clear;
        }

        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay)
        {
            startAt = Engine.realtime + delay;
            delayed.Remove(this);
            if (delay <= 0) Announce();
            else delayed.Add(this);
        }

        void Announce()
        {
            if (clip != null) Debug.Log("sound: " + clip.name);
        }

        internal override void EngineAwake()
        {
            if (playOnAwake) Play();
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Tests axis-aligned boxes only, ignoring rotation and scale, so a CapsuleCollider2D
        /// counts as its box, unlike Unity's rounded capsule.
        /// </summary>
        Vector2 Center => new Vector2(transform.position.x + offset.x, transform.position.y + offset.y);
        internal float Area => size.x * size.y;
        internal bool Contains(Vector2 p) => Math.Abs(p.x - Center.x) <= size.x / 2 && Math.Abs(p.y - Center.y) <= size.y / 2;
        internal bool Overlaps(Collider2D other) =>
            Math.Abs(Center.x - other.Center.x) < (size.x + other.size.x) / 2 &&
            Math.Abs(Center.y - other.Center.y) < (size.y + other.size.y) / 2;
    }

    /// <summary>A collider on a child without a body of its own reports to the body's object too.</summary>
    public class Rigidbody2D : Component { }

    public class BoxCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.Animations { internal static class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
namespace UnityEngine.PlayerLoop { internal static class Namespace { } }
