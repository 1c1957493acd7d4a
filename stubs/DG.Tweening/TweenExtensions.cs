// Stand-in for DOTween's TweenExtensions: control of a created tween (Kill, Play, IsComplete, WaitForCompletion).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null)
            {
                return;
            }
            t.Kill(complete);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = true;
            }
            return t;
        }

        /// <summary>True once the tween has run to its end (it stays true after the tween was auto-killed).</summary>
        public static bool IsComplete(this Tween t)
        {
            return t != null && t.isComplete;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new DOTweenCYInstruction.WaitForCompletion(t);
        }
    }
}
