// Stand-in for DOTween (DG.Tweening), not the real library: local-move tweens with easing and OnComplete,
// advanced each frame in scaled time by a hidden "[DOTween]" object, as the real one does.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// The stub has only these two eases; real DOTween defines many more.
    /// </summary>
    public enum Ease { OutQuad, OutBounce }

    public abstract class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started;

        internal abstract void Apply(float t);

        // Advances the tween by dt; true once it has ended.
        internal bool Advance(float dt)
        {
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            bool done = elapsed >= duration;
            Apply(done ? 1f : Evaluate(ease, elapsed / duration));
            return done;
        }

        internal abstract void Begin();

        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t * (2f - t);
            }
        }
    }

    public class Tweener : Tween
    {
        Vector3 from, to;
        readonly bool yOnly, snapping;

        internal Tweener(Transform target, Vector3 to, float duration, bool yOnly, bool snapping)
        {
            this.target = target; this.to = to; this.duration = duration; this.yOnly = yOnly; this.snapping = snapping;
        }

        internal override void Begin() { from = target.localPosition; }

        internal override void Apply(float t)
        {
            Vector3 p = target.localPosition;
            float y = from.y + (to.y - from.y) * t;
            if (yOnly) p.y = y;
            else p = new Vector3(from.x + (to.x - from.x) * t, y, from.z + (to.z - from.z) * t);
            if (snapping) p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
            target.localPosition = p;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// There is no snapping parameter here; the real DOLocalMove takes an optional bool
        /// snapping.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(new Tweener(target, endValue, duration, false, false));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.Add(new Tweener(target, new Vector3(0f, endValue, 0f), duration, true, snapping));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject driver;

        internal static Tweener Add(Tweener t)
        {
            if (driver == null)
            {
                driver = new GameObject("[DOTween]");
                driver.AddComponent<DOTweenDriver>();
                Object.DontDestroyOnLoad(driver);
            }
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.target == null) { tweens.Remove(t); continue; }
                if (!t.Advance(dt)) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        internal static void ResetState() { tweens.Clear(); driver = null; }
    }

    internal class DOTweenDriver : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }
}

namespace DG.Tweening.Core
{
    internal static class CoreNamespace { }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class OptionsNamespace { }
}
