// Stands in for DOTween (DG.Tweening): tweens run for real on a hidden runner object, advanced each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, InOutSine, InExpo, OutExpo, InOutExpo, OutBack, OutBounce, InOutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        bool started, killed;

        internal abstract void Begin();
        internal abstract void Apply(float k);
        internal abstract void NextIncrement();

        public void Kill(bool complete = false)
        {
            if (complete) Complete(); else killed = true;
        }

        public void Complete()
        {
            if (killed || loops < 0) return;
            if (!started) { started = true; Begin(); }
            killed = true;
            Apply(Eval(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1));
            if (onComplete != null) onComplete();
        }

        // Advances by dt; false once the tween is over.
        internal bool Step(float dt)
        {
            if (killed || (target is UnityEngine.Object o && o == null)) return false;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; }
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            while (duration > 0 && elapsed >= duration && (loops < 0 || loopsDone + 1 < loops))
            {
                elapsed -= duration;
                loopsDone++;
                if (loopType == LoopType.Incremental) NextIncrement();
            }
            if (elapsed >= duration && loops >= 0) { Complete(); return false; }
            float k = elapsed / duration;
            Apply(Eval(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - k : k));
            return true;
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (1 - MathF.Cos(MathF.PI * t)) / 2;
                case Ease.InExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? (t <= 0 ? 0 : MathF.Pow(2, 20 * t - 10) / 2) : (t >= 1 ? 1 : 1 - MathF.Pow(2, 10 - 20 * t) / 2);
                case Ease.OutBack: return 1 + 2.70158f * MathF.Pow(t - 1, 3) + 1.70158f * MathF.Pow(t - 1, 2);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return TweenRunner.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k)); }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return TweenRunner.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k)); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return TweenRunner.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k)); }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenRunner.Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration,
                (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k)));
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in TweenRunner.Live()) if (t.target == target) { t.Kill(); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        { return On(DOTween.To(() => target.position, v => target.position = v, endValue, duration), target); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        { return On(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target); }

        /// <summary>
        /// This lerps the Euler angles one by one, so a turn from 350 to 10 degrees goes 340
        /// degrees the long way round, whereas DOTween's default rotate mode takes the shortest
        /// way.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        { return On(DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration), target); }

        /// <summary>
        /// The complete argument is ignored here: tweens on the target are only killed, never sent
        /// to their end value or onComplete, unlike DOTween, where DOKill(true) completes them
        /// first.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target); }

        static T On<T>(T t, object target) where T : Tween { t.target = target; return t; }
    }

    // The hidden object whose Update advances every live tween.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(t);
            return t;
        }

        internal static Tween[] Live() { return instance == null ? new Tween[0] : instance.tweens.ToArray(); }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                bool alive;
                // A setter on a destroyed object ends its tween, as the library's safe mode does.
                try { alive = t.Step(dt); } catch (Exception e) { Debug.LogWarning("Tween killed: " + e.Message); alive = false; }
                if (!alive) tweens.Remove(t);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly Func<T1, T2, float, T1> lerp;
        T1 startValue;
        T2 endValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
        }

        internal override void Begin() { startValue = getter(); }
        internal override void Apply(float k) { setter(lerp(startValue, endValue, k)); }

        // Each new loop starts where the last ended and goes as far again.
        internal override void NextIncrement()
        {
            T1 end = lerp(startValue, endValue, 1);
            endValue = (T2)(object)lerp(startValue, endValue, 2);
            startValue = end;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // Only imported by the project (JsonToObject.cs); declared so the namespace exists.
    public class Path { }
}
