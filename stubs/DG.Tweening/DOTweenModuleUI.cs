// Stand-in for DOTween's UI module: tweens on CanvasGroup, Graphic, RectTransform, LayoutElement and ScrollRect.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweens.FloatTween(() => target.alpha, x => target.alpha = x, endValue, duration, target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweens.FadeTween(() => target.color, x => target.color = x, endValue, duration, target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweens.ColorTween(() => target.color, x => target.color = x, endValue, duration, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweens.Vector2Tween(() => target.sizeDelta, x => target.sizeDelta = Snap(x, snapping), endValue, duration, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweens.Vector2Tween(() => target.anchoredPosition, x => target.anchoredPosition = Snap(x, snapping), endValue, duration, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            Vector2 end = target.anchoredPosition;
            end.x = endValue;
            return Tweens.Vector2Tween(() => target.anchoredPosition, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = Tweens.Snap(x.x, snapping);
                target.anchoredPosition = p;
            }, end, duration, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            Vector2 end = target.anchoredPosition;
            end.y = endValue;
            return Tweens.Vector2Tween(() => target.anchoredPosition, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = Tweens.Snap(x.y, snapping);
                target.anchoredPosition = p;
            }, end, duration, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweens.Vector2Tween(() => new Vector2(target.preferredWidth, target.preferredHeight), x =>
            {
                Vector2 v = Snap(x, snapping);
                target.preferredWidth = v.x;
                target.preferredHeight = v.y;
            }, endValue, duration, target);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.FloatTween(() => target.verticalNormalizedPosition, x => target.verticalNormalizedPosition = Tweens.Snap(x, snapping), endValue, duration, target);
        }

        private static Vector2 Snap(Vector2 value, bool snapping)
        {
            return snapping ? new Vector2(Tweens.Snap(value.x, true), Tweens.Snap(value.y, true)) : value;
        }
    }
}
