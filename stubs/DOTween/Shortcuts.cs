// Stand-in for DOTween's shortcuts and settings (DG.Tweening): the DO* extensions the game calls and the chained settings.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// SetDelay here, and SetLoops below, take effect even on a tween already running; DOTween
        /// ignores both once the tween has started.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }

    static class Lerp
    {
        internal static float Float(float a, float b, float p) { return a + (b - a) * p; }
        internal static Vector2 Vector2(Vector2 a, Vector2 b, float p) { return a + (b - a) * p; }
        internal static Vector3 Vector3(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// complete is ignored: tweens stop where they are with no callback, whereas DOTween given
        /// true first jumps them to their end values and completes them.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false) { DOTween.Kill(target); }

        // FastBeyond360: the angles move straight to the end values, going past 360 as they need.
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Lerp.Vector3);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration, Lerp.Vector3);
        }

        public static TweenerCore<float, float, FloatOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.localScale.x, v => { var s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration, Lerp.Float);
        }

        public static TweenerCore<float, float, FloatOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.localScale.y, v => { var s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration, Lerp.Float);
        }

        public static TweenerCore<float, float, FloatOptions> DOScaleZ(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.localScale.z, v => { var s = target.localScale; s.z = v; target.localScale = s; }, endValue, duration, Lerp.Float);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.alpha, v => target.alpha = v, endValue, duration, Lerp.Float);
        }

        // Image and Text: only the colour's alpha moves.
        public static TweenerCore<float, float, FloatOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration, Lerp.Float);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp.Vector2);
        }

        /// <summary>
        /// snapping is ignored, so values stay fractional, whereas DOTween given true rounds them
        /// to whole numbers.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.anchoredPosition.x,
                v => { var p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration, Lerp.Float);
        }
    }

    public static class DOTweenModuleAudio
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.volume, v => target.volume = v, Mathf.Clamp01(endValue), duration, Lerp.Float);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration, Lerp.Float);
        }
    }
}
