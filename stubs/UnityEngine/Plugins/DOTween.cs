// Stand-in of the DOTween plug-in (DG.Tweening), for running the scripts outside Unity. Linear easing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { LocalAxisAdd }
    public enum LoopType { Incremental }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal bool autoKill = true, playing = true, active = true, complete;
        internal TweenCallback onComplete;
        internal abstract void Apply(float k);

        // Loops (-1: forever) go on incrementally from where the last one ended.
        internal void Step(float dt)
        {
            if (!active || !playing) return;
            if (!target) { active = false; return; }
            elapsed += dt;
            float pos = elapsed / duration;
            bool done = loops >= 0 && pos >= loops;
            Apply(done ? loops : pos);
            if (!done) return;
            complete = true;
            playing = false;
            if (autoKill) active = false;
            onComplete?.Invoke();
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 to;
        Vector3 from;
        bool started;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            this.target = target; this.get = get; this.set = set; this.to = to; this.duration = duration;
            DOTween.Add(this);
        }

        /// <summary>
        /// The value moves in proportion to k, while DOTween eases with OutQuad by default, so
        /// mid-tween values differ even though the end values match.
        /// </summary>
        internal override void Apply(float k)
        {
            if (!started) { from = get(); started = true; }
            set(from + (to - from) * k);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();

        static DOTween() { Player.OnFrame += Step; }

        internal static void Add(Tween t) { live.Add(t); }

        static void Step()
        {
            foreach (Tween t in live.ToArray()) t.Step(Time.deltaTime);
            live.RemoveAll(t => !t.active);
        }

        // True when a live, playing tween animates this transform.
        public static bool IsTweening(object target)
        {
            // DOTween's own IsTweening counts a paused tween unless asked to check playing; this
            // stub counts only playing tweens and matches by target, never by id.
            return live.Exists(t => t.active && t.playing && ReferenceEquals(t.target, target));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        // LocalAxisAdd turns by the given Euler angles about the object's own axes.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 done = Vector3.zero;
            return new Tweener(t, () => Vector3.zero, v =>
            {
                t.rotation = t.rotation * Quaternion.Euler(v - done);
                done = v;
            }, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = t.active && !t.complete;
            return t;
        }
    }
}
