using System;
using System.Collections;
using UnityEngine;

namespace RentaBex.CrossPromo.Plugin.Utils
{
    /// <summary>Checks that the network can be reached before a web action, then calls back.</summary>
    public static class WebChecker
    {
        public static IEnumerator WebRequest(Action successCallback, Action errorCallback = null)
        {
            yield return null;
            if (Application.internetReachability != NetworkReachability.NotReachable)
                successCallback?.Invoke();
            else
                errorCallback?.Invoke();
        }
    }
}
