namespace RentaBex.WelviNor.Plugin.Network
{
    /// <summary>The connection to the game server. No network client yet: it is never connected.</summary>
    public class ServerConnection
    {
        public ConnectionState ConnectionState { get; private set; } = ConnectionState.Disconnected;

        public bool IsConnected
        {
            get { return ConnectionState != ConnectionState.Disconnected; }
        }
    }
}
