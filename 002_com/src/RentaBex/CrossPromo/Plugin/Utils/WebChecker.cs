using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using RentaBex.WelviNor.Plugin.Manager;

namespace RentaBex.CrossPromo.Plugin.Utils
{
    /// <summary>Checks that the network can be reached before a web action, then calls back.</summary>
    public static class WebChecker
    {
        private static readonly HttpClient HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>Asks the sign-in service's machine (RestAPI.BaseAddress): any answer means the network is there.</summary>
        public static IEnumerator WebRequest(Action successCallback, Action errorCallback = null)
        {
            Task<HttpResponseMessage> request = HttpClient.GetAsync(NordadexNetManager.Instance.RestAPI.BaseAddress);
            while (!request.IsCompleted)
                yield return null;
            if (request.Status == TaskStatus.RanToCompletion)
                successCallback?.Invoke();
            else
                errorCallback?.Invoke();
        }
    }
}
