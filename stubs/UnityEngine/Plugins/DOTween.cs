// Stand-in of the DOTween plug-in (DG.Tweening), for running the scripts outside Unity. Linear easing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, LocalAxisAdd }
    public enum LoopType { Restart, Incremental }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true, playing = true, active = true, complete;
        internal TweenCallback onComplete;
        internal abstract void Apply(float f, int loop);

        internal void Step(float dt)
        {
            if (!active || !playing) return;
            if (target is UnityEngine.Object o && !o) { active = false; return; }
            elapsed += dt;
            float pos = duration > 0 ? elapsed / duration : 0;
            bool done = duration <= 0 || (loops >= 0 && pos >= loops);
            int loop = done ? loops - 1 : (int)pos;
            Apply(done ? 1 : pos - loop, loop);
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

        internal Tweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            this.target = target; this.get = get; this.set = set; this.to = to; this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Apply(float f, int loop)
        {
            if (!started) { from = get(); started = true; }
            float k = loopType == LoopType.Incremental ? loop + f : f;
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

        // True when a live, playing tween animates target (a Transform, or a GameObject's transform).
        public static bool IsTweening(object target)
        {
            return live.Exists(t => t.active && t.playing &&
                (ReferenceEquals(t.target, target) || (t.target is Component c && ReferenceEquals(c.gameObject, target))));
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
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode != RotateMode.LocalAxisAdd)
                return new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
            Vector3 done = Vector3.zero;
            return new Tweener(t, () => Vector3.zero, v =>
            {
                Quaternion step = Quaternion.Euler(v - done);
                t.rotation = t.rotation * step;
                done = v;
            }, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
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
