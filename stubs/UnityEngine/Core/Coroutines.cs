// Stand-in for Unity's coroutines: nested IEnumerators run first, then the yield instructions wait in game time on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitingFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool endOfFrame;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => _predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Unity reports real progress, stopping at 0.9 while allowSceneActivation is false; this
        /// stub reports only 0 before completion and 1 after.
        /// </summary>
        public float progress => isDone ? 1f : 0f;

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>
        /// Unity calls a handler added after completion at once; this stub's plain event does not.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            Running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null)
                return;
            c.done = true;
            Running.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in Running.Where(c => c.owner == owner && c.routine == routine).ToList())
                Stop(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in Running.Where(c => ReferenceEquals(c.owner, owner)).ToList())
                Stop(c);
        }

        internal static void StopAll()
        {
            foreach (Coroutine c in Running.ToList())
                Stop(c);
        }

        internal static int Count => Running.Count;

        /// <summary>Resumes each coroutine whose wait is over (endOfFrame: those waiting for the end of the frame).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in Running.ToList())
            {
                if (c.done)
                    continue;
                if (c.endOfFrame != endOfFrame)
                    continue;
                if (Ready(c))
                    Step(c);
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                case WaitForSeconds _:
                    return Time.time >= c.resumeTime;
                default:
                    return Time.frameCount >= c.resumeFrame;
            }
        }

        private static void Step(Coroutine c)
        {
            c.waitingFor = null;
            c.endOfFrame = false;
            while (!c.done)
            {
                // Unity stops a coroutine as soon as its object is deactivated; this stub checks
                // only when the coroutine runs, so one reactivated before its wait ends carries
                // on.
                if (c.owner.destroyed || (c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy))
                {
                    Stop(c);
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(c);
                    return;
                }
                if (c.done)
                    return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Stop(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                switch (current)
                {
                    case null:
                        c.resumeFrame = Time.frameCount + 1;
                        return;
                    case WaitForSeconds wait:
                        c.waitingFor = wait;
                        c.resumeTime = Time.time + wait.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.endOfFrame = true;
                        c.resumeFrame = Time.frameCount;
                        return;
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting)
                            continue;
                        c.waitingFor = custom;
                        return;
                    case Coroutine other:
                        if (other.done)
                            continue;
                        c.waitingFor = other;
                        return;
                    case AsyncOperation op:
                        if (op.isDone)
                            continue;
                        c.waitingFor = op;
                        return;
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    // A WaitForFixedUpdate also lands here and waits one frame, whereas Unity
                    // waits for the next physics step.
                    default:
                        c.resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }
    }
}
