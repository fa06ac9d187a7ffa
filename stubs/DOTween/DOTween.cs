// DOTween (DG.Tweening: DOMove, DOScale, DOPunchRotation, SetEase): working replacement animating transforms over simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these three eases exist in this stub. DOTween's Ease has many more, such as Linear and
    /// InOutSine.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutBack,
        InBack
    }

    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;   // gets the eased progress 0..1
        internal bool eased = true;     // false for the punch, which keeps its own shape
        internal bool started;
        internal Action start;          // reads the start value on the first update, as DOTween does

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var tween = new Tweener();
            Vector3 from = Vector3.zero;
            tween.start = () => from = target.position;
            tween.apply = p => target.position = Lerp(from, endValue, p);
            return TweenRunner.Add(tween, target, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var tween = new Tweener();
            Vector3 from = Vector3.zero;
            tween.start = () => from = target.localScale;
            tween.apply = p => target.localScale = Lerp(from, endValue, p);
            return TweenRunner.Add(tween, target, duration);
        }

        // Shakes the rotation around its start: vibrato swings that shrink to nothing; elasticity
        // (0..1 in DOTween) sets how far each swing goes back past the start.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var tween = new Tweener();
            Vector3 from = Vector3.zero;
            float back = Math.Clamp(elasticity, 0f, 1f);
            tween.start = () => from = target.localEulerAngles;
            tween.apply = p =>
            {
                float wave = MathF.Sin(p * MathF.PI * Math.Max(1, vibrato));
                if (wave < 0f)
                    wave *= back;
                float strength = wave * (1f - p);
                target.localEulerAngles = new Vector3(from.x + punch.x * strength, from.y + punch.y * strength, from.z + punch.z * strength);
            };
            tween.eased = false;
            return TweenRunner.Add(tween, target, duration);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    // Hidden object whose Update advances every running tween by Time.deltaTime.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Tweener tween, Transform target, float duration)
        {
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("DOTween").AddComponent<TweenRunner>();
            }
            tween.target = target;
            tween.duration = duration;
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.start();
                }
                tween.elapsed += dt;
                float t = tween.duration <= 0f ? 1f : Math.Min(1f, tween.elapsed / tween.duration);
                tween.apply(t >= 1f || !tween.eased ? t : Tween.Evaluate(tween.ease, t));
                if (t >= 1f)
                    tweens.Remove(tween);
            }
        }
    }
}
