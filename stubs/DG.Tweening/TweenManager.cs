// Stand-in for DOTween's tween manager and its hidden DOTweenComponent: a DontDestroyOnLoad object whose Update advances every active tween in game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> ActiveTweens = new List<Tween>();
        private static DOTweenComponent driver;

        internal static IEnumerable<Tween> Active => ActiveTweens.ToArray();

        internal static void Add(Tween tween)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            ActiveTweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            ActiveTweens.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in ActiveTweens.ToArray())
            {
                try
                {
                    tween.Tick(deltaTime);
                }
                catch (Exception e)
                {
                    // DOTween's safe mode: a tween whose setter fails is killed and the error logged.
                    Debug.LogException(e);
                    tween.KillInternal();
                }
            }
        }

        internal static void Clear(DOTweenComponent component)
        {
            if (!ReferenceEquals(driver, component))
            {
                return;
            }
            foreach (Tween tween in ActiveTweens.ToArray())
            {
                tween.KillInternal();
            }
            ActiveTweens.Clear();
            driver = null;
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            // Every tween advances once per Update by the scaled Time.deltaTime here, while
            // DOTween can also run tweens in LateUpdate or FixedUpdate, or on unscaled time, as
            // SetUpdate chooses.
            TweenManager.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            TweenManager.Clear(this);
        }
    }
}
