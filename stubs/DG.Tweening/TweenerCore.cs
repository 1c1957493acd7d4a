// Stand-in for DOTween's TweenerCore: a tweener that reads a value through its getter and writes the interpolated value through its setter.
using System;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal T2 startValue;
        internal T2 endValue;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;

        /// <summary>Turns the current value (and the end value) into the start value.</summary>
        internal Func<T1, T2, T2> readStart;

        /// <summary>Value at the eased fraction (start at 0, end exactly at 1).</summary>
        internal Func<T2, T2, float, T1> evaluate;

        /// <summary>For path tweens: index of the last waypoint reached at the eased fraction.</summary>
        internal Func<T2, float, int> waypointAt;

        private int lastWaypoint = -1;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, T2> readStart, Func<T2, T2, float, T1> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0f ? 0f : duration;
            this.readStart = readStart;
            this.evaluate = evaluate;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            startValue = readStart(getter(), endValue);
        }

        /// <summary>From(): the current value becomes the end value, and the target jumps to the former end value at once.</summary>
        internal void SetFrom()
        {
            if (startupDone)
            {
                return;
            }
            startupDone = true;
            T2 current = readStart(getter(), endValue);
            startValue = endValue;
            endValue = current;
            setter(evaluate(startValue, endValue, 0f));
        }

        internal override void Apply(float t)
        {
            // A destroyed Unity target is skipped here and the tween keeps running; DOTween's safe
            // mode kills such a tween instead.
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                return;
            }
            float eased = EaseManager.Evaluate(easeType, t, easeOvershoot);
            setter(evaluate(startValue, endValue, eased));
            if (waypointAt != null && onWaypointChange != null)
            {
                int waypoint = waypointAt(startValue, eased);
                while (lastWaypoint < waypoint)
                {
                    lastWaypoint++;
                    Invoke(onWaypointChange, lastWaypoint);
                }
                while (lastWaypoint > waypoint)
                {
                    lastWaypoint--;
                    Invoke(onWaypointChange, lastWaypoint);
                }
            }
        }
    }
}
