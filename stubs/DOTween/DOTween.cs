// Stand-in for DOTween (DG.Tweening), not its code: the tweens the scripts use, advanced by the engine
// stand-in's frame loop; values really move frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutSine, OutCubic, InQuart, InExpo, OutBack, OutElastic }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target, id;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independent, killed;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        public static bool defaultTimeScaleIndependent;
        static readonly List<Tween> tweens = new List<Tween>();

        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in tweens.Where(t => !t.killed && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))))
            {
                t.killed = true;
                count++;
            }
            return count;
        }

        // 起始值在创建时取得；0 秒的动画立即生效
        internal static Tweener To<T>(object target, T from, T to, Func<T, T, float, T> lerp, Action<T> set, float duration)
        {
            var tween = new Tweener { target = target, duration = duration, independent = defaultTimeScaleIndependent };
            tween.apply = t => set(lerp(from, to, t));
            tweens.Add(tween);
            if (duration <= 0)
                tween.apply(1);
            return tween;
        }

        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!t.killed && t.target is UnityEngine.Object o && o == null)
                    t.killed = true;
                if (t.killed)
                    continue;
                t.elapsed += t.independent ? unscaledDeltaTime : deltaTime;
                if (t.loops >= 0 && t.elapsed >= t.duration * t.loops)
                {
                    bool backAtStart = t.loopType == LoopType.Yoyo && t.loops % 2 == 0;
                    t.apply(backAtStart ? Evaluate(t, 0) : Evaluate(t, 1));
                    t.killed = true;
                    t.onComplete?.Invoke();
                    continue;
                }
                int loop = (int)(t.elapsed / t.duration);
                float position = t.elapsed / t.duration - loop;
                t.apply(Evaluate(t, t.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - position : position));
            }
            tweens.RemoveAll(t => t.killed);
        }

        static float Evaluate(Tween tween, float t)
        {
            if (t <= 0 || t >= 1)
                return t <= 0 ? 0 : 1;
            float u = t - 1, s = 1.70158f;
            switch (tween.ease)
            {
                case Ease.InOutSine: return (1 - Mathf.Cos(Mathf.PI * t)) / 2;
                case Ease.OutCubic: return 1 + u * u * u;
                case Ease.InQuart: return t * t * t * t;
                case Ease.InExpo: return Mathf.Pow(2, 10 * t - 10);
                case Ease.OutBack: return 1 + (s + 1) * u * u * u + s * u * u;
                case Ease.OutElastic: return Mathf.Pow(2, -10 * t) * Mathf.Sin((10 * t - 0.75f) * 2 * Mathf.PI / 3) + 1;
                default: return 1 - u * u;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return t.SetEase(ease);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        static Tweener Fade(object target, float from, float to, Action<float> set, float duration) =>
            DOTween.To(target, from, to, Lerp, set, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Fade(target, target.color.a, endValue, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Fade(target, target.alpha, endValue, a => target.alpha = a, duration);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            Fade(target, target.volume, endValue, v => target.volume = v, duration);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.To<Vector3>(target, target.anchoredPosition, endValue, Lerp, v => target.anchoredPosition = v, duration);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Fade(target, target.anchoredPosition.x, endValue, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), duration);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Fade(target, target.anchoredPosition.y, endValue, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), duration);

        // Fast：每个轴走最短的角度
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.eulerAngles;
            Vector3 to = from + new Vector3(Delta(from.x, endValue.x), Delta(from.y, endValue.y), Delta(from.z, endValue.z));
            return DOTween.To(target, from, to, Lerp, e => target.rotation = Quaternion.Euler(e), duration);
        }

        static float Delta(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, target.localScale, endValue, Lerp, s => target.localScale = s, duration);

        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
