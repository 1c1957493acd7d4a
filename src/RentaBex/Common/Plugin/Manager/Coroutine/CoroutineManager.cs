/*
 * Runs coroutines for code that is not a MonoBehaviour on one CoroutineHost component. The host is
 * created on first start, on a GameObject kept across scene loads.
 */
using System.Collections;
using UnityEngine;

namespace RentaBex.Common.Plugin.Manager.Coroutine
{
    /// <summary>Runs coroutines for objects that are not MonoBehaviours, on a host kept across scenes.</summary>
    public static class CoroutineManager
    {
        private static CoroutineHost _host;

        private static CoroutineHost Host
        {
            get
            {
                // Unity's == also treats a destroyed host as null, so a destroyed host is
                // replaced.
                if (_host == null)
                {
                    GameObject hostObject = new GameObject("CoroutineManager");
                    Object.DontDestroyOnLoad(hostObject);
                    _host = hostObject.AddComponent<CoroutineHost>();
                }
                return _host;
            }
        }

        public static UnityEngine.Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(routine);
        }

        public static void StopCoroutine(UnityEngine.Coroutine routine)
        {
            // Stopping never creates a host: with none, no coroutine can be running.
            if (routine != null && _host != null)
            {
                _host.StopCoroutine(routine);
            }
        }

        /// <summary>The callers' spelling of <see cref="StopCoroutine"/>.</summary>
        public static void StopCouroutine(UnityEngine.Coroutine routine)
        {
            StopCoroutine(routine);
        }
    }
}
