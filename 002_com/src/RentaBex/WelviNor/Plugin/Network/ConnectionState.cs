namespace RentaBex.WelviNor.Plugin.Network
{
    /// <summary>Where the connection to the game server stands, in the order it goes through.</summary>
    public enum ConnectionState
    {
        Disconnected,
        LoginIn,
        GameLogicInitialized,
    }
}
