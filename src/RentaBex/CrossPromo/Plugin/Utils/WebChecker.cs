using System;
using System.Collections;
using System.Net;
using System.Threading.Tasks;
using RentaBex.WelviNor.Plugin.Manager;

namespace RentaBex.CrossPromo.Plugin.Utils
{
    /// <summary>Checks that the network can be reached before a web action, then calls back.</summary>
    public static class WebChecker
    {
        /// <summary>Asks this machine whether it finds the sign-in service's host (RestAPI.BaseAddress) on the network; the service itself need not run.</summary>
        public static IEnumerator WebRequest(Action successCallback, Action errorCallback = null)
        {
            // Waits one frame first, so neither callback runs in the frame that started the
            // coroutine.
            yield return null;
            Task<IPAddress[]> lookup = Dns.GetHostAddressesAsync(new Uri(NordadexNetManager.Instance.RestAPI.BaseAddress).DnsSafeHost);
            // Polls once per frame instead of blocking the main thread on the lookup.
            while (!lookup.IsCompleted)
                yield return null;
            // Result is read only after a successful lookup, since reading it on a faulted task
            // throws. No addresses counts as a failure.
            if (lookup.Status == TaskStatus.RanToCompletion && lookup.Result.Length > 0)
                successCallback?.Invoke();
            else
                errorCallback?.Invoke();
        }
    }
}
