/*
 * Defers calls to Unity's main thread. QueueEvent wraps a delegate and its arguments into one
 * action, stored under a lock from any thread. Update, which Unity calls once a frame, runs
 * everything queued so far in queue order. The instance is created on first use, on a GameObject
 * kept across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RentaBex.Common.Plugin.Manager.Event
{
    /// <summary>Queues calls (from any thread) and makes them on the next frame, from Update.</summary>
    public class EventManager : MonoBehaviour
    {
        private static EventManager _instance;

        private readonly Queue<Action> _queue = new Queue<Action>();

        public static EventManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject managerObject = new GameObject("EventManager");
                    DontDestroyOnLoad(managerObject);
                    _instance = managerObject.AddComponent<EventManager>();
                }
                return _instance;
            }
        }

        public void QueueEvent(Action action)
        {
            // A null delegate, such as an event with no subscribers, is dropped. The delegate is
            // read now, so subscribers added later miss this call.
            if (action != null)
            {
                Enqueue(action);
            }
        }

        public void QueueEvent<T>(Action<T> action, T arg)
        {
            if (action != null)
            {
                Enqueue(() => action(arg));
            }
        }

        public void QueueEvent<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            if (action != null)
            {
                Enqueue(() => action(arg1, arg2));
            }
        }

        public void QueueEvent<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            if (action != null)
            {
                Enqueue(() => action(arg1, arg2, arg3));
            }
        }

        private void Enqueue(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
            }
        }

        private void Update()
        {
            List<Action> actions;
            lock (_queue)
            {
                // The queue is copied and emptied under the lock, then run outside it, so actions
                // queued meanwhile, even by these actions, wait for the next frame.
                actions = new List<Action>(_queue);
                _queue.Clear();
            }

            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
