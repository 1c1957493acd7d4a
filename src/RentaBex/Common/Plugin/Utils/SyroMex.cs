namespace RentaBex.Common.Plugin.Utils
{
    /// <summary>The plug-ins' log, written to Unity's console.</summary>
    public static class SyroMex
    {
        /// <summary>
        /// Module "Net" and message "ok" log "[Net] ok".
        /// </summary>
        public static void Debug(string module, string message)
        {
            UnityEngine.Debug.Log("[" + module + "] " + message);
        }
    }
}
