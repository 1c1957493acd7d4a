// Stand-in for DOTween's TweenSettingsExtensions: chained settings (ease, delay, loops, callbacks, From) and Sequence.Append/Join.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.easeType = ease;
                t.easeOvershoot = EaseManager.DefaultOvershoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null)
            {
                t.easeType = ease;
                t.easeOvershoot = overshoot;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null)
            {
                t.delay = delay < 0f ? 0f : delay;
            }
            return t;
        }

        /// <summary>Any negative number of loops means infinite loops.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // Only a null tween is skipped here, so this stub changes the loops and loop type of a
            // running tween too, while DOTween's SetLoops has no effect once the tween has
            // started.
            if (t != null)
            {
                t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = true;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            if (t != null)
            {
                t.onWaypointChange = action;
            }
            return t;
        }

        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t) where TPlugOptions : struct
        {
            if (t != null && t.active)
            {
                t.SetFrom();
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.AppendTween(t);
            }
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.JoinTween(t);
            }
            return s;
        }
    }
}
