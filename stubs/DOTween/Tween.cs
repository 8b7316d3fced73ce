// Stand-in for DOTween (DG.Tweening): tweens advance after each frame's Update by Time.deltaTime, with delay,
// easing, loops (Restart, Yoyo; -1 is endless), OnUpdate and OnComplete; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Unset, Linear and the Sine through Quint eases exist here. DOTween also has the Expo,
    /// Circ, Elastic, Back, Bounce and Flash eases. Evaluate works out the ease family and kind
    /// from this exact order.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint
    }
    /// <summary>
    /// DOTween's third loop type, Incremental, is not available in this stub.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onUpdate;
        bool started, paused, killed;

        internal Tween()
        {
            if (!hooked) { hooked = true; EngineLoop.AfterUpdate += UpdateAll; EngineLoop.Resetting += running.Clear; }
            running.Add(this);
        }

        // Called once when the tween starts (after its delay), to take its start value.
        internal abstract void Begin();
        // Sets the target's value at the eased fraction t of the way from start to end.
        internal abstract void Apply(float t);

        public bool IsPlaying() => !killed && !paused;
        public void Play() => paused = false;
        public void Pause() => paused = true;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete(); else { killed = true; running.Remove(this); }
        }

        // Goes to the end of the last loop (of this loop, when endless) at once and fires OnComplete.
        public void Complete()
        {
            if (killed) return;
            if (!started) { started = true; Begin(); }
            if (loops > 0) completedLoops = loops; else completedLoops++;
            Finish();
        }

        static void UpdateAll()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in running.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.Kill(); continue; }
                if (t.paused) continue;
                try { t.Step(dt); }
                catch (Exception e) { EngineLoop.Report(e, t.target as UnityEngine.Object); }
            }
        }

        void Step(float dt)
        {
            if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
            if (!started) { started = true; Begin(); }
            if (duration <= 0f) { completedLoops = Math.Max(loops, 1); Finish(); return; }
            elapsed += dt;
            while (elapsed >= duration && (loops < 0 || completedLoops < loops))
            {
                completedLoops++;
                if (completedLoops == loops) { Finish(); return; }
                elapsed -= duration;
            }
            Render(completedLoops, elapsed);
            onUpdate?.Invoke();
        }

        void Finish()
        {
            Render(completedLoops - 1, duration);
            killed = true;
            running.Remove(this);
            onUpdate?.Invoke();
            onComplete?.Invoke();
        }

        void Render(int loop, float time)
        {
            float p = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            Apply(Evaluate(ease, p));
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            Func<float, float> eIn = family == 0 ? (x => 1f - (float)Math.Cos(x * Math.PI / 2)) : (x => (float)Math.Pow(x, family + 1));
            switch (kind)
            {
                case 0: return eIn(t);
                case 1: return 1f - eIn(1f - t);
                default: return t < 0.5f ? eIn(2f * t) / 2f : 1f - eIn(2f - 2f * t) / 2f;
            }
        }

        internal static int ForTarget(object target, Action<Tween> act)
        {
            int n = 0;
            foreach (Tween t in running.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { act(t); n++; }
            return n;
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        internal Tweener(Action begin, Action<float> apply) { this.begin = begin; this.apply = apply; }
        internal override void Begin() => begin();
        internal override void Apply(float t) => apply(t);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static class DOTween
    {
        // A tween from the getter's value when it starts to endValue, through lerp, set each frame through setter.
        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target)
        {
            T start = default;
            return new Tweener(() => start = getter(), t => setter(lerp(start, endValue, t))) { duration = duration, target = target };
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;
        internal static Color Lerp(Color a, Color b, float t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, Lerp, null);
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Make(getter, setter, endValue, duration, Lerp, null);
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            Make(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, Lerp, null);
    }
}
