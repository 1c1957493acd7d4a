// Stand-in for Unity's script life cycle: Awake, OnEnable, OnDisable and OnDestroy sent as objects are added, activated and destroyed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> Methods = new ConcurrentDictionary<(Type, string), MethodInfo>();

        /// <summary>While a scene is being built, Awake and OnEnable wait until every object of the scene is there.</summary>
        internal static List<MonoBehaviour> deferred;

        internal static MethodInfo Find(Type type, string message) => Methods.GetOrAdd((type, message), key =>
        {
            for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(key.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                    return m;
            }
            return null;
        });

        internal static void Send(object target, string message)
        {
            MethodInfo m = Find(target.GetType(), message);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(target, null);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb && message == "Start")
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy)
                return;
            if (deferred != null)
            {
                deferred.Add(mb);
                return;
            }
            Awaken(mb);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                EngineLoop.Register(mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Send(mb, "OnEnable");
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                if (t != go.transform && !t.gameObject.activeSelf)
                    continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active)
                    {
                        if (deferred != null)
                            deferred.Add(mb);
                        else
                            Awaken(mb);
                    }
                    else
                    {
                        Coroutines.StopAll(mb);
                        if (mb.awoken && mb.enabled)
                            Send(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Awaken(mb);
            else if (mb.awoken)
                Send(mb, "OnDisable");
        }

        internal static void Destroyed(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                if (mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy)
                        Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
            }
        }
    }
}
