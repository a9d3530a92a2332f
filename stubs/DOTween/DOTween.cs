// Stand-in for DOTween (DG.Tweening): the tweens and eases that the game's scripts name. A tween
// moves its value from where it starts over game time along its ease, ends exactly on the end
// value, then calls OnComplete; one whose target was destroyed stops silently.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InOutQuad, OutCubic, OutQuart, InOutQuart, OutQuint }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Ease ease;
        internal Action<float> apply;
        Action complete, update;

        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween OnComplete(Action action) { complete = action; return this; }
        public Tween OnUpdate(Action action) { update = action; return this; }

        internal void Step(List<Tween> running)
        {
            if (!ReferenceEquals(target, null) && target == null)
            {
                running.Remove(this);
                return;
            }
            // Every step adds the engine's fixed 1/60 second, where DOTween adds Unity's real
            // frame time.
            elapsed += Engine.deltaTime;
            bool done = elapsed >= duration - 0.0001f;
            if (done) running.Remove(this);
            apply(done ? 1 : Eval(elapsed / duration));
            update?.Invoke();
            if (done) complete?.Invoke();
        }

        float Eval(float t) => ease switch
        {
            Ease.Linear => t,
            Ease.InOutQuad => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t),
            Ease.OutCubic => 1 - MathF.Pow(1 - t, 3),
            Ease.OutQuart => 1 - MathF.Pow(1 - t, 4),
            Ease.InOutQuart => t < 0.5f ? 8 * MathF.Pow(t, 4) : 1 - 8 * MathF.Pow(1 - t, 4),
            Ease.OutQuint => 1 - MathF.Pow(1 - t, 5),
            _ => 1 - (1 - t) * (1 - t), // DOTween's default ease, OutQuad
        };
    }

    // DOTween's own updater: one component, kept across scene loads, that steps every tween.
    class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update() => tweens.ToList().ForEach(t => t.Step(tweens));
    }

    public static class DOTween
    {
        static DOTweenComponent updater;

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            // The start value is read at once, when the tween is made, as the shortcuts below also
            // do, whereas DOTween reads it on the tween's first update.
            float start = getter();
            return Run(null, duration, k => setter(Lerp(start, endValue, k)));
        }

        internal static Tween Run(Object target, float duration, Action<float> apply)
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            Tween tween = new Tween { target = target, duration = duration, apply = apply };
            updater.tweens.Add(tween);
            return tween;
        }

        internal static float Lerp(float a, float b, float k) => k >= 1 ? b : a + (b - a) * k;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = t.localScale;
            return DOTween.Run(t, duration, k => t.localScale = DOTween.Lerp(start, endValue, k));
        }

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = t.localPosition;
            return DOTween.Run(t, duration, k => t.localPosition = DOTween.Lerp(start, endValue, k));
        }

        public static Tween DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float start = t.localPosition.x;
            return DOTween.Run(t, duration, k => t.localPosition.x = DOTween.Lerp(start, endValue, k));
        }

        // DOTween has this for Image and for RawImage.
        public static Tween DOColor(this Graphic g, Color endValue, float duration)
        {
            Color s = g.color;
            return DOTween.Run(g, duration, k => g.color = new Color(DOTween.Lerp(s.r, endValue.r, k), DOTween.Lerp(s.g, endValue.g, k),
                DOTween.Lerp(s.b, endValue.b, k), DOTween.Lerp(s.a, endValue.a, k)));
        }
    }
}
