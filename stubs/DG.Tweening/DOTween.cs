// Stand-in for DOTween's static DOTween class: generic tweens (To), sequences and the IsTweening query.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweens.FloatTween(getter, setter, endValue, duration, null);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Tweens.Vector2Tween(getter, setter, endValue, duration, null);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Tweens.ColorTween(getter, setter, endValue, duration, null);
        }

        /// <summary>Tweens a virtual float from startValue to endValue, passing each value to the setter.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float value = startValue;
            return Tweens.FloatTween(() => value, x =>
            {
                value = x;
                setter(x);
            }, endValue, duration, null);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>True if a running (not killed, not completed-and-killed) top-level tween has this target.</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            if (targetOrId == null)
            {
                return false;
            }
            foreach (Tween tween in TweenManager.Active)
            {
                if (tween.active && ReferenceEquals(tween.target, targetOrId) && (!tween.isComplete || !tween.autoKill) && (!alsoCheckIfIsPlaying || tween.isPlaying))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
