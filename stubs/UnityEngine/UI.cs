// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events) and scene management
// (UnityEngine.SceneManagement): the members the game's scripts use, with the host's scene
// builders per build index.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(c => c());
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> calls = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => calls.Add(call);
        public void Invoke(T arg) => calls.ToList().ForEach(c => c(arg));
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get => current;
            set
            {
                // Unity's Slider clamps to its own minValue and maxValue, which default to 0 and 1
                // but can be changed, and can round to whole numbers; this stub always clamps to
                // 0..1 and has no such settings.
                value = System.Math.Clamp(value, 0f, 1f);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Behaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// In Unity, buildIndex is a read-only property and Scene has more members, such as name
        /// and isLoaded; here it is a settable field and the only member.
        /// </summary>
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int active = -1, pending = -1;
        static SceneManager() => Engine.Cleared += () => active = pending = -1;

        /// <summary>Host side: the builder that sets up the objects of a build index.</summary>
        public static void AddScene(int buildIndex, Action build) => builders[buildIndex] = build;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            if (!builders.TryGetValue(index, out var build))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
                return;
            }
            Engine.DestroyAll(Engine.SceneObjects().Where(g => g.transform.parent == null && !g.kept).ToList());
            active = index;
            int from = Engine.objects.Count;
            Engine.loading = true;
            try { build(); }
            finally { Engine.loading = false; }
            Engine.AwakeScene(from);
        }
    }
}
