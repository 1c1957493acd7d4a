namespace RentaBex.WelviNor.Plugin.Domain.GameConfiguration
{
    /// <summary>The kind of game being played; the names after each mode are other names of the same mode.</summary>
    public enum GameType
    {
        /// <summary>No game (menus, lobby).</summary>
        None,
        /// <summary>
        /// Each alias has the value of the mode above, e.g. ALL_AI == None. A switch cannot list
        /// both names, and ToString may print either.
        /// </summary>
        ALL_AI = None,

        /// <summary>A new local game (humans pass the device, robots play on it).</summary>
        Local,
        PassAndPlay = Local,
        TwoFace = Local,

        /// <summary>A saved local game resumed at the seat where it stopped.</summary>
        SpecificSeat,

        /// <summary>The tutorial.</summary>
        Tutorial,
        Training = Tutorial,
        LocalTutorial = Tutorial,
        SoloTutorial = Tutorial,

        /// <summary>A game on the server.</summary>
        Online,
        LobbyJoin = Online,
        OnlineHumansOnly = Online,
        HomeSchedule = Online,
    }
}
