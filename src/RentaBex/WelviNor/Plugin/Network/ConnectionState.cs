namespace RentaBex.WelviNor.Plugin.Network
{
    /// <summary>Where the connection to the game server stands, in the order it goes through.</summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Order matters: ServerConnection compares states with &lt;, so any new state must go
        /// where it falls in the sequence.
        /// </summary>
        Disconnected,
        /// <summary>A transport to the server is plugged in; the player is not signed in yet.</summary>
        Connected,
        /// <summary>The player is signed in (lobby and games).</summary>
        LoginIn,
        /// <summary>Signed in, and the logic of an online game listens to the server.</summary>
        GameLogicInitialized,
    }
}
