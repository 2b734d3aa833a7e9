// Stand-in for DOTween (DG.Tweening): tweens that the engine's frame loop advances, writing the target's value each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutSine, OutQuad, OutCubic, OutQuart, OutQuint, OutExpo, OutCirc, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { FastBeyond360 }

    public enum LogBehaviour { ErrorsOnly }

    public class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        static DOTween() { EnginePlayer.OnReset += tweens.Clear; }

        // Tweens are not recycled, and a tween whose target is destroyed always stops (safe mode).
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // All three arguments are ignored and nothing is returned, whereas DOTween applies
            // them as its recycling, safe-mode and logging settings.
            if (driver != null) return;
            var go = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenComponent>();
        }

        public static void Kill(object targetOrId)
        {
            // Returns nothing and takes no complete flag here, whereas DOTween returns how many
            // tweens it killed; only targets can match, as these tweens carry no ids.
            foreach (var t in tweens) if (Equals(t.target, targetOrId)) t.active = false;
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Add(Tween t)
        {
            Init();
            tweens.Add(t);
        }

        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
                if (t.active) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }
    }

    // The hidden object that steps every tween once a frame.
    class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started, active = true;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float position);

        internal void Step(float dt)
        {
            var o = target as Object;
            if (target is Object && o == null) { active = false; return; }
            if (delay > 0f)
            {
                if (dt < delay) { delay -= dt; return; }
                dt -= delay;
                delay = 0f;
            }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            int done = duration <= 0f ? int.MaxValue : (int)(elapsed / duration);
            // With loops at -1, which DOTween treats as endless, done (0 on the first step) is
            // already at least loops, so the tween applies its end value and finishes on that
            // step.
            bool finished = done >= loops;
            int loop = finished ? loops - 1 : done;
            float p = finished ? 1f : (elapsed - done * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            Apply(Evaluate(ease, p));
            if (!finished) return;
            active = false;
            if (onComplete != null) onComplete();
        }

        static float Evaluate(Ease ease, float t)
        {
            const float overshoot = 1.70158f;
            float u = 1f - t;
            switch (ease)
            {
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.OutQuart: return 1f - u * u * u * u;
                case Ease.OutQuint: return 1f - u * u * u * u * u;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - u * u);
                case Ease.OutBack: return u * u * ((overshoot + 1f) * -u + overshoot) + 1f;
                default: return 1f - u * u;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }

    public struct VectorOptions { }
}

namespace DG.Tweening.Core
{
    // A tween of one value of type T1 (T2 is the same), read at its start and written every frame.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        readonly Func<T1> getter;
        readonly Action<T1> setter;
        readonly Func<T1, T1, float, T1> lerp;
        readonly T1 endValue;
        T1 startValue;

        internal TweenerCore(object target, Func<T1> getter, Action<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            DOTween.Add(this);
        }

        internal override void Startup() { startValue = getter(); }

        internal override void Apply(float position) { setter(lerp(startValue, endValue, position)); }
    }
}
