// Stand-in for Unity's player loop: runs frames in game time (Start, Update, coroutines, LateUpdate, end of frame, destruction).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The frame loop that Unity's player would run. The start and the tests call <see cref="Frame"/> or <see cref="RunUntil"/>.</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Drives frames in a fixed order: pending scene loads, a FrameTime step of game time,
        /// Start for behaviours not yet started, Update, coroutines, LateUpdate, end-of-frame
        /// coroutines, queued destruction, then Input.EndFrame. Unlike Unity's player loop, it
        /// sends no FixedUpdate, and each frame advances game time by the fixed FrameTime rather
        /// than by real elapsed time.
        /// </summary>
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> ToDestroy = new List<Object>();

        /// <summary>Game time that one frame lasts, in seconds.</summary>
        public static float FrameTime { get; set; } = 1f / 30f;

        /// <summary>Set by Application.Quit: RunUntil stops.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void Register(MonoBehaviour mb)
        {
            if (!Behaviours.Contains(mb))
                Behaviours.Add(mb);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            SceneManagement.SceneManager.LoadPending();
            Time.Advance(FrameTime);
            foreach (MonoBehaviour mb in Behaviours.ToList())
            {
                if (!mb.isActiveAndEnabled || mb.destroyed || mb.started)
                    continue;
                mb.started = true;
                Lifecycle.Send(mb, "Start");
            }
            Send("Update");
            Coroutines.Resume(false);
            Send("LateUpdate");
            Coroutines.Resume(true);
            DestroyQueued();
            Input.EndFrame();
        }

        /// <summary>Runs frames until the condition holds, the application quits or the frame limit is reached; true if the condition holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                if (QuitRequested)
                    return false;
                Frame();
            }
            return condition();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
                Frame();
        }

        /// <summary>Destroys every object and forgets all state, as a new start of the player would.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.sceneObjects.ToList())
                if (go.transform.parent == null)
                    DestroyNow(go);
            Coroutines.StopAll();
            Behaviours.Clear();
            ToDestroy.Clear();
            GameObject.sceneObjects.Clear();
            SceneManagement.SceneManager.ResetScenes();
            Time.ResetClock();
            QuitRequested = false;
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                    Lifecycle.Send(mb, message);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!(obj is null) && !ToDestroy.Contains(obj))
                ToDestroy.Add(obj);
        }

        private static void DestroyQueued()
        {
            while (ToDestroy.Count > 0)
            {
                Object obj = ToDestroy[0];
                ToDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
                    {
                        foreach (Component c in t.gameObject.components.ToList())
                            Lifecycle.Destroyed(c);
                    }
                    foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                    {
                        foreach (Component c in t.gameObject.components)
                        {
                            c.destroyed = true;
                            if (c is MonoBehaviour mb)
                                Behaviours.Remove(mb);
                        }
                        t.gameObject.destroyed = true;
                        GameObject.sceneObjects.Remove(t.gameObject);
                    }
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                // Destroying a Transform destroys its whole GameObject here, whereas Unity refuses
                // to destroy a Transform and logs an error.
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    Lifecycle.Destroyed(c);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour m)
                        Behaviours.Remove(m);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
    }
}
