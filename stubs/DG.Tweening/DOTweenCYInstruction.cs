// Stand-in for DOTween's custom yield instruction: waits until a tween completes or is killed (a tween that loops forever does not block).
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting => t != null && t.active && !t.isComplete && !t.IsInfinite;
        }
    }
}
