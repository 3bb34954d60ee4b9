// Stand-in for DOTween: tweens and sequences that really move their targets, advanced once a frame
// in scaled time, with the shortcuts, eases and callbacks the game's scripts use. A tween starts on
// the frame after it is made and is killed when it completes or its target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, InCubic, OutCubic, InOutCubic, InBack }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal UnityEngine.Object target;
        internal Action start;
        internal Action<float> apply;
        bool complete;
        public bool active = true;
        public bool playedOnce;
        public float position;

        public bool IsComplete() => complete;
        public int CompletedLoops() => complete ? 1 : 0;

        internal void Goto(float to)
        {
            if (!ReferenceEquals(target, null) && !target)
            {
                active = false;
                return;
            }
            if (!playedOnce)
            {
                playedOnce = true;
                start?.Invoke();
            }
            position = Math.Min(to, duration);
            apply?.Invoke(Eased(duration > 0 ? position / duration : 1));
            onUpdate?.Invoke();
            if (position < duration) return;
            complete = true;
            active = false;
            onComplete?.Invoke();
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: return 1 - (1 - p) * (1 - p) * (1 - p);
                case Ease.InOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(-2 * p + 2, 3) / 2;
                case Ease.InBack: return 2.70158f * p * p * p - 1.70158f * p * p;
                default: return 1 - (1 - p) * (1 - p);
            }
        }
    }

    public class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            apply = p =>
            {
                foreach (var item in items)
                    if (position >= item.at && !item.tween.IsComplete()) item.tween.Goto(position - item.at);
            };
        }

        public Sequence Append(Tween tween) => Insert(duration, tween);
        public Sequence Join(Tween tween) => Insert(lastStart, tween);

        Sequence Insert(float at, Tween tween)
        {
            // A sequence that has started takes nothing more: the tween goes on by itself.
            if (playedOnce || !active) return this;
            DOTween.tweens.Remove(tween);
            items.Add((at, tween));
            lastStart = at;
            duration = Math.Max(duration, at + tween.duration);
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Late += () =>
            {
                foreach (var t in tweens.ToList())
                    if (t.active) t.Goto(t.position + Time.deltaTime);
                tweens.RemoveAll(t => !t.active);
            };
            Engine.Cleared += tweens.Clear;
        }

        internal static T Add<T>(T tween, float duration, UnityEngine.Object target = null) where T : Tween
        {
            tween.duration = duration;
            tween.target = target;
            tweens.Add(tween);
            return tween;
        }

        public static Sequence Sequence() => Add(new Sequence(), 0);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            var t = Add(new Tweener(), duration);
            t.start = () => from = getter();
            t.apply = p => setter((int)Math.Round(from + (endValue - from) * p));
            return t;
        }

        internal static Tweener Move(Transform target, float duration, Func<Vector3, float, Vector3> at)
        {
            var from = Vector3.zero;
            var t = Add(new Tweener(), duration, target);
            t.start = () => from = target.position;
            t.apply = p => target.position = at(from, p);
            return t;
        }

        internal static Tweener Shake(Transform target, float duration, float strength, bool fadeOut)
        {
            var from = Vector3.zero;
            var t = Add(new Tweener(), duration, target);
            t.ease = Ease.Linear;
            t.start = () => from = target.localPosition;
            t.apply = p => target.localPosition = p >= 1 ? from : from + (Vector3)(UnityEngine.Random.insideUnitCircle * strength * (fadeOut ? 1 - p : 1));
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in these moves, unlike DOTween, where true rounds the positions to
        /// whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Move(target, duration, (from, p) => Vector3.Lerp(from, endValue, p));
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Move(target, duration, (from, p) => new Vector3(from.x + (endValue - from.x) * p, target.position.y, target.position.z));
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Move(target, duration, (from, p) => new Vector3(target.position.x, from.y + (endValue - from.y) * p, target.position.z));
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var t = DOTween.Move(target, duration, (from, p) => Vector3.Lerp(from, endValue, p) +
                new Vector3(0, jumpPower * Math.Abs(Mathf.Sin(p * numJumps * Mathf.PI))));
            return t;
        }
        /// <summary>
        /// mode is ignored here and the Euler angles are lerped directly, unlike DOTween, where
        /// Fast takes the shortest way and FastBeyond360 can turn past 360.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var from = Vector3.zero;
            var t = DOTween.Add(new Tweener(), duration, target);
            t.start = () => from = target.rotation.eulerAngles;
            t.apply = p => target.rotation = Quaternion.Euler(Vector3.Lerp(from, endValue, p));
            return t;
        }
        /// <summary>
        /// vibrato and randomness are ignored here, and each frame takes a random offset within the
        /// strength, unlike DOTween, which uses both to shape the shake.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Shake(target.transform, duration, strength, fadeOut);
        // The anchored position is in canvas pixels, 100 to a world unit here.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            DOTween.Shake(target, duration, strength / 100, fadeOut);
    }

    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = 0;
            var t = DOTween.Add(new Tweener(), duration, target);
            t.start = () => from = target.volume;
            t.apply = p => target.volume = from + (endValue - from) * p;
            return t;
        }
    }
}
