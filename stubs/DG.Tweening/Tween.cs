// Stand-in for DOTween's Tween: the timing shared by tweeners and sequences (delay, loops, game-time position, completion, kill).
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershoot = EaseManager.DefaultOvershoot;
        internal bool autoKill = true;
        internal bool isPlaying = true;
        internal bool active = true;
        internal bool isComplete;
        internal bool startupDone;
        internal Sequence parent;
        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypointChange;

        /// <summary>Game time run so far by a top-level tween, delay included.</summary>
        private float elapsed;

        internal bool IsInfinite => loops < 0;

        /// <summary>Time from the tween's start (delay included) to its completion, as a sequence places it.</summary>
        internal float Span => delay + duration * (loops < 0 ? 1 : loops);

        /// <summary>Reads the start values (tweeners) when the tween first runs, after its delay.</summary>
        internal abstract void Startup();

        /// <summary>Applies the state at the fraction t (0..1, not eased) of one loop.</summary>
        internal abstract void Apply(float t);

        /// <summary>Called each frame for a top-level tween.</summary>
        internal void Tick(float deltaTime)
        {
            if (!active || !isPlaying || isComplete || parent != null)
            {
                return;
            }
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                // DOTween's safe mode: a tween whose target was destroyed is killed silently.
                KillInternal();
                return;
            }
            elapsed += deltaTime * timeScale;
            Goto(elapsed);
        }

        /// <summary>Moves to the given time since the tween's start (delay included); fires OnComplete when it ends.</summary>
        internal virtual void Goto(float time)
        {
            if (!active || isComplete)
            {
                return;
            }
            float position = time - delay;
            if (position < 0f)
            {
                return;
            }
            EnsureStartup();
            if (!IsInfinite && position >= duration * loops)
            {
                Finish();
                return;
            }
            if (duration <= 0f)
            {
                Apply(1f);
                return;
            }
            int loop = (int)(position / duration);
            float t = (position - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            Apply(t);
        }

        internal void EnsureStartup()
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
        }

        /// <summary>Puts the tween in its final state, marks it complete and fires OnComplete (then auto-kills it).</summary>
        internal virtual void Finish()
        {
            EnsureStartup();
            bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            Apply(backAtStart ? 0f : 1f);
            Complete();
        }

        internal void Complete()
        {
            isComplete = true;
            Invoke(onComplete);
            if (autoKill && parent == null)
            {
                KillInternal();
            }
        }

        internal void Kill(bool complete)
        {
            if (!active || parent != null)
            {
                return;
            }
            if (complete && !isComplete && !IsInfinite)
            {
                Finish();
            }
            KillInternal();
        }

        internal virtual void KillInternal()
        {
            active = false;
            TweenManager.Remove(this);
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        internal static void Invoke(TweenCallback<int> callback, int value)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback(value);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }
}
