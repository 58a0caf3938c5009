// Stand-in for DOTween (DG.Tweening): tweens of a value over time, driven once per frame by a hidden updater.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }
    /// <summary>Fast: shortest way to the end rotation; FastBeyond360: Euler angles as given (may spin past 360);
    /// LocalAxisAdd: adds the angles about the object's own axes.</summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    /// <summary>
    /// A timed animation. Its full position runs from 0 to Duration(true) and maps onto an eased
    /// 0..1 fraction that the tween applies to its value.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object target;

        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool active, playing, started, complete, autoKill = true;
        internal TweenCallback onComplete;

        /// <summary>Time position; setting it jumps there (as Goto does).</summary>
        public float fullPosition
        {
            get => elapsed;
            set => this.Goto(value, playing);
        }

        internal abstract void Startup();
        internal abstract void Apply(float easedFraction);

        /// <summary>Moves to full position <paramref name="to"/>, applies the value and fires callbacks.</summary>
        internal void MoveTo(float to)
        {
            if (!active) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed = Mathf.Clamp(to, 0f, duration);
            bool wasComplete = complete;
            complete = elapsed >= duration;
            Apply(Easing.Evaluate(ease, duration > 0f ? elapsed / duration : 1f));
            if (complete && !wasComplete)
            {
                playing = false;
                onComplete?.Invoke();
                if (autoKill) this.Kill();
            }
        }

        internal void Advance(float deltaTime)
        {
            if (!active || !playing) return;
            MoveTo(elapsed + deltaTime * timeScale);
        }
    }

    /// <summary>A tween that drives one value from its start to an end value.</summary>
    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(Action startup, Action<float> apply, float duration)
        {
            this.startup = startup;
            this.apply = apply;
            this.duration = Mathf.Max(0f, duration);
        }

        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float easedFraction) => apply?.Invoke(easedFraction);
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;

        /// <summary>Tweens a float from the getter's value (read when the tween starts) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Register(new Tweener(() => from = getter(), t => setter(from + (endValue - from) * t), duration));
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) t.Kill(complete);
            return all.Length;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            if (updater == null)
            {
                KillAll();   // no updater: first tween, or the engine was rebooted and old tweens are orphans
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tween.active = tween.playing = true;
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        /// <summary>One frame: advances every live tween, killing those whose target was destroyed.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target is UnityEngine.Object o && o == null) { t.Kill(); continue; }
                t.Advance(deltaTime);
            }
        }

        internal static void OnUpdaterDestroyed(DOTweenComponent c)
        {
            if (updater != c) return;
            updater = null;
            KillAll();
        }
    }

    /// <summary>The hidden updater that advances all tweens by the frame's scaled time.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
        void OnDestroy() => DOTween.OnUpdaterDestroyed(this);
    }

    /// <summary>Tweens started from the objects they animate.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion fromRotation = Quaternion.identity;
            Vector3 fromEuler = Vector3.zero;
            var tween = new Tweener(() => { fromRotation = target.localRotation; fromEuler = target.localEulerAngles; }, t =>
            {
                switch (mode)
                {
                    case RotateMode.LocalAxisAdd: target.localRotation = fromRotation * Quaternion.Euler(endValue * t); break;
                    case RotateMode.FastBeyond360: target.localEulerAngles = Vector3.LerpUnclamped(fromEuler, endValue, t); break;
                    default: target.localRotation = Quaternion.SlerpUnclamped(fromRotation, Quaternion.Euler(endValue), t); break;
                }
            }, duration);
            return DOTween.Register(tween).SetTarget(target);
        }
    }

    /// <summary>Control and queries on a tween.</summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.complete) t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            if (complete) t.MoveTo(t.duration);
            t.active = t.playing = false;
            DOTween.Remove(t);
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!t.active) return;
            t.complete = false;
            t.MoveTo(0f);
            t.playing = true;
        }

        /// <summary>Jumps to a time position and applies it, playing on if andPlay.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!t.active) return;
            t.MoveTo(to);
            t.playing = andPlay && !t.complete;
        }

        public static float Duration(this Tween t, bool includeLoops = true) => t.duration;
    }

    /// <summary>Settings and callbacks, chained as in DOTween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                default: return t;
            }
        }
    }
}
