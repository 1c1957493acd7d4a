// Stand-in for DOTween's Sequence: runs its appended tweens one after another and its joined tweens together with the previous one.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// Apply never reads easeType, so SetEase has no effect on this stub's Sequence, unlike
    /// DOTween's sequences.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        private float lastAppendTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
            TweenManager.Add(this);
        }

        internal void InsertTween(float time, Tween tween, bool isAppend)
        {
            if (tween == null || tween == this || tween.parent != null || !tween.active)
            {
                return;
            }
            TweenManager.Remove(tween);
            tween.parent = this;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            items.Add(new KeyValuePair<float, Tween>(time, tween));
            if (isAppend)
            {
                lastAppendTime = time;
            }
            float end = time + tween.Span;
            if (end > duration)
            {
                duration = end;
            }
        }

        internal void AppendTween(Tween tween)
        {
            InsertTween(duration, tween, true);
        }

        internal void JoinTween(Tween tween)
        {
            InsertTween(lastAppendTime, tween, false);
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float t)
        {
            float position = t * duration;
            // Completed children are skipped by Goto, so later loops of the sequence leave them at
            // their end state, unlike DOTween, which replays nested tweens on each loop.
            foreach (KeyValuePair<float, Tween> item in items.ToArray())
            {
                if (position >= item.Key)
                {
                    item.Value.Goto(position - item.Key);
                }
            }
        }

        internal override void Finish()
        {
            EnsureStartup();
            foreach (KeyValuePair<float, Tween> item in items.ToArray())
            {
                if (item.Value.active && !item.Value.isComplete)
                {
                    item.Value.Finish();
                }
            }
            Complete();
        }

        internal override void KillInternal()
        {
            base.KillInternal();
            foreach (KeyValuePair<float, Tween> item in items)
            {
                item.Value.active = false;
            }
        }
    }
}
