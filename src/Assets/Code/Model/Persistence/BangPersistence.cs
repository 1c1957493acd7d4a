/*
 * Holds the persisted game context: connected player, session, game details, game type, game state
 * and Settings. The game-type checks classify the current game, and settings are read from and
 * written to a JSON file with a fixed name.
 */
using System.Collections.Generic;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Manager.Persistence;
using Assets.Code.Domain.Events;
using Assets.Code.Manager;
using com.zenmerix;
using com.zenmerix.async;
using Sirenix.Serialization;

namespace Assets.Code.Model.Persistence
{
	public class BangPersistence : IPersistence<BangGameState>
	{
		public com.zenmerix.Player ConnectedPlayer { get; set; }
		public Session Session { get; set; }
		public IGameDetails CurrentGameDetails { get; set; }

	    [OdinSerialize]
	    public GameType GameType { get; set; }

        public List<int> InvitationAcceptedByPlayers { get; set; }

        public BangGameState GameState { get; set; }
        public bool ShowOnlineSaloon { get; set; }

        private Settings _settings;
        public Settings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

	    [System.NonSerialized] public int DebugIndexUser = -1;

	    private const string SETTINGS_FILENAME = "bangsettings.json";

	    public BangPersistence()
        {
            // Settings start as defaults, so they are non-null before LoadSettings runs.
            Settings = new Settings();
        }

        public bool IsLocalGame()
        {
            // Debug mode makes every game local, whatever GameType holds.
            return DebugManager.Instance.IsInDebugMode || GameType == GameType.SpecificSeat || GameType == GameType.Tutorial || GameType == GameType.TwoFace || GameType == GameType.Training;
        }

        public bool IsOnline()
	    {
	        return GameType == GameType.Online;
	    }

        public bool IsOnlineOrTutorial()
	    {
	        return IsTutorial() || GameType == GameType.Online;
	    }
	    
	    public bool IsTutorial()
	    {
	        // Training counts as tutorial here, as does the debug force flag; GameType.Tutorial
	        // alone does not.
	        return GameType == GameType.Training || DebugManager.Instance.IsInDebugForceTutorial;
	    }

        public bool LoadSettings()
	    {
	        // The backing field is passed by ref so Tools.LoadJson can replace it, and its
	        // returned bool is passed back unchanged.
	        return Tools.LoadJson(SETTINGS_FILENAME, ref _settings);
	    }

	    public void SaveSettings()
	    {
            Tools.SaveJson(SETTINGS_FILENAME, Settings);
	    }
    }
}
