/*
 * Gives the program one shared manager, created on the first read of Instance, that holds the
 * ServerConnection and RestAPI.
 */
using RentaBex.Common.Plugin.Network;
using RentaBex.WelviNor.Plugin.Network;

namespace RentaBex.WelviNor.Plugin.Manager
{
    /// <summary>Owns the one connection to the game server.</summary>
    public class NordadexNetManager
    {
        private static NordadexNetManager _instance;

        public static NordadexNetManager Instance
        {
            get { return _instance ?? (_instance = new NordadexNetManager()); }
        }

        /// <summary>
        /// The connection object is never replaced here; connecting means plugging a transport into
        /// it.
        /// </summary>
        public ServerConnection ServerConnection { get; private set; } = new ServerConnection();

        public RestAPI RestAPI { get; private set; } = new RestAPI();

        public bool LogLogicEnabled { get; set; }
    }
}
