/*
 * Shows one game in a lobby list as a row with two localized text lines and buttons that suit its
 * kind: a local save, an invitation, an opened online game, a game in progress or a finished game.
 * Show stores the kind and data, toggles the buttons, grows the row if it was hidden and calls
 * Refresh. Refresh calls the Init method for the kind, and it runs again on every localization
 * change, so the text follows the current language. Each Init method either fills parameters into
 * a localized template and writes both texts, or hides the row when it has no data. Hide and
 * HideAsync clear the stored data and shrink the row, and the button handlers pass the stored data
 * to SaloonView.
 */
using Assets.Code.Domain.Events;
using Assets.Code.Manager;
using Assets.Code.Model;
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using RentaBex.Bang.Logic.Engine;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Manager.Save;
using TMPro;
using com.zenmerix;
using com.zenmerix.async;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Player = Assets.Code.Model.Player;

public class GameItemUI : MonoBehaviour
{
    /// <summary>
    /// Show dereferences every button and the LayoutElement, and each Init method writes both
    /// texts, so all of these must be assigned.
    /// </summary>
    [System.Serializable]
    public class UI
    {
        public ButtonExtended RejectButton;
        public ButtonExtended AcceptButton;
        public ButtonExtended DeleteButton;
        public ButtonExtended LaunchButton;
        public ButtonExtended ShowOpenedGameButton;
        public Image Icon;

        public TextMeshProUGUI InformationTopText;
        public TextMeshProUGUI InformationBottomText;

        public LayoutElement LayoutElement;
    }

    /// <summary>
    /// Picks the buttons Show enables and the Init method Refresh runs; OpenedGame and Invitation
    /// share the same text.
    /// </summary>
    public enum GameItemType
    {
        SavedGame,
        Invitation,
        OpenedGame,
        GameInProgress,
        GameOutcome
    }

    public UI ui;


    [HideInInspector] public BangGameState GameState;
    /// <summary>
    /// Show does not set this, so the invitation handlers read whatever was assigned before;
    /// HideAsync resets it to -1.
    /// </summary>
    [HideInInspector] public int GameId;
	[HideInInspector] public IGameDetails GameDetails;
    /// <summary>
    /// Hidden makes Show animate the row open; HideAsync sets it back to Hidden.
    /// </summary>
    public Visibility Visibility;
    public bool IsRefreshed;
    [HideInInspector] public string FileName;

    /// <summary>
    /// Set only by Show; Refresh and LoadGame branch on it.
    /// </summary>
    GameItemType _gameItemType;

    void Start()
    {
        // Paired with the removal in OnDestroy, so a destroyed row stops receiving language
        // changes.
        LocalizationManager.OnLocalizeEvent += LocalizationManager_OnLocalizeEvent;
    }

    void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= LocalizationManager_OnLocalizeEvent;
    }

    void LocalizationManager_OnLocalizeEvent()
    {
        Refresh();
    }

    public void Show(GameItemType gameItemType, BangGameState gameState = null, IGameDetails gameDetails = null, string fileName = null)
    {
        _gameItemType = gameItemType;
        GameState = gameState;
        GameDetails = gameDetails;
        FileName = fileName;

        ui.RejectButton.gameObject.SetActive(gameItemType == GameItemType.Invitation);
		ui.AcceptButton.gameObject.SetActive(gameItemType == GameItemType.Invitation);

		ui.DeleteButton.gameObject.SetActive(gameItemType == GameItemType.SavedGame);
		// LoadGame then loads the local save for SavedGame and resumes the online game for the
		// other two kinds.
		ui.LaunchButton.gameObject.SetActive(gameItemType == GameItemType.SavedGame || gameItemType == GameItemType.GameInProgress || gameItemType == GameItemType.GameOutcome);
        ui.ShowOpenedGameButton.gameObject.SetActive(gameItemType == GameItemType.OpenedGame);		

        // Activation must come before Refresh, which returns early for an inactive object.
        gameObject.SetActive(true);

        // Only a hidden row grows to a preferred height of 124 over 0.5 s, so calling Show again
        // on a visible row does not restart the animation.
        if (Visibility == Visibility.Hidden)
            ui.LayoutElement.DOPreferredSize(new Vector2(1, 124), 0.5f);

        Visibility = Visibility.Visible;
        Refresh();
    }

    void Refresh()
    {
        // Unity's overloaded equality makes this true for a destroyed object as well as a null
        // one.
        if (gameObject == null)
            return;

        // Language changes also reach rows that were hidden; they are skipped here and Show
        // refreshes them when they come back.
        if (!gameObject.activeSelf)
            return;

        if (_gameItemType == GameItemType.SavedGame)
        {
            InitLocalSavedGame();
        }
        else if (_gameItemType == GameItemType.OpenedGame || _gameItemType == GameItemType.Invitation)
        {
            InitOnlineOpenedGame();
        }
        else if (_gameItemType == GameItemType.GameInProgress)
        {
            InitOnlineGameInProgress();
        }
        else if (_gameItemType == GameItemType.GameOutcome)
        {
            InitOnlineGameOutcome();
        }
    }

    void InitLocalSavedGame()
    {
        // Without a state or with an empty event list the row hides itself instead of writing
        // text.
        if (GameState == null || GameState.Events?.Count == 0)
        {
            Hide();
            return;
        }

        string top = string.Empty;
        string bottom = string.Empty;
        string playerList = string.Empty;

		top = ScriptLocalization.Script.GAMEITEM_LOCAL_SAVE_TOP;
		// Seats are rebuilt from the first event, read as a GameInitializationEvent; the
		// post-increment numbers them 1, 2, 3 in parameter order.
		int gameInitializationEventsPlayerSeatIndex = 1;
        GameInitializationEvent gameInitializationEvent = GameState.Events.First() as GameInitializationEvent;
        GameState.PlayerSeats = gameInitializationEvent.PlayerParameters.ConvertAll(pp => pp.ToPlayerSeat(gameInitializationEventsPlayerSeatIndex++));
        foreach (var ps in GameState.PlayerSeats)
        {
            // Only local seats are named here; robot seats are counted separately into COUNT_AI.
            var lps = ps as LocalPlayerSeat;

            if (lps != null)
            {
                if (!string.IsNullOrEmpty(playerList))
                    playerList += ", ";

                var name = lps.Name;

                // Names are cut to their first 12 characters plus "...", so a 15-character name
                // shows as 15 characters: 12 letters and three dots.
                if (name.Length > 12)
                    name = name.Substring(0, 12) + "...";

                playerList += name;
            }
        }

        var countAI = GameState.PlayerSeats.FindAll(ps => ps is RobotPlayerSeat).Count;

        var parameters = new Dictionary<string, object>();
        parameters.Add("COUNT_AI", countAI.ToString());
        parameters.Add("PLAYERS_LIST", playerList);

        LocalizationManager.ApplyLocalizationParams(ref top, parameters);

        // CreationDateTime is converted as a Unix timestamp, and its distance from the current UTC
        // time gives the save's age; a save made an hour ago passes 3600 seconds to
        // DurationFromSeconds.
        var creation = DateTime.Now.UnixTimeStampToDateTime(GameState.CreationDateTime);
        var duration = DateTime.Now.ToUniversalTime().Subtract(creation);

        bottom = ScriptLocalization.Script.GAMEITEM_LOCAL_SAVE_BOTTOM;
        parameters = new Dictionary<string, object>();
        parameters.Add("DURATION", Tools.DurationFromSeconds((int)duration.TotalSeconds));

        LocalizationManager.ApplyLocalizationParams(ref bottom, parameters);

        ui.InformationTopText.text = top;
        ui.InformationBottomText.text = bottom;
    }

    void InitOnlineOpenedGame()
    {
        // A missing details object or an empty player list hides the row.
        if (GameDetails == null || GameDetails.players?.Count == 0)
        {
            Hide();
            return;
        }

        string top = string.Empty;
        string bottom = string.Empty;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        top = ScriptLocalization.Script.GAMEITEM_ONLINE_OPENED_TOP;

        parameters = new Dictionary<string, object>();
        // The first entry of the player list supplies PLAYER_NAME.
        parameters.Add("PLAYER_NAME", GameDetails.players.First().name);

        LocalizationManager.ApplyLocalizationParams(ref top, parameters);

        bottom = ScriptLocalization.Script.GAMEITEM_ONLINE_OPENED_BOTTOM;

        parameters = new Dictionary<string, object>();
        parameters.Add("COUNT_JOINED_PLAYERS", GameDetails.players.Count.ToString());
        parameters.Add("MAX_PLAYER", GameDetails.configuration.max_players.ToString());
        // timeout goes to DurationFromSeconds unchanged, so it is read as seconds.
        parameters.Add("DURATION", Tools.DurationFromSeconds(GameDetails.configuration.timeout));
        // LOCKED_ICON is supplied in both branches, as a lock sprite tag for private games and an
        // empty string otherwise.
        if (GameDetails.configuration.@private)
        {
            parameters.Add("LOCKED_ICON", "<sprite name=\"Icon_Locked\"/>");
        }
        else
        {
            parameters.Add("LOCKED_ICON", string.Empty);
        }
        
        LocalizationManager.ApplyLocalizationParams(ref bottom, parameters);

        ui.InformationTopText.text = top;
        ui.InformationBottomText.text = bottom;
    }

    void InitOnlineGameInProgress()
    {
        if (GameDetails == null || GameDetails.players.Count == 0)
        {
            Hide();
            return;
        }

        string top = string.Empty;
        string bottom = string.Empty;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        // The game state comes from the configuration data through the lobby's server connection
        // and replaces any state stored before.
        GameState = SaloonView.Instance.LobbyGameLogic.ServerConnection.DeseralizeData<BangGameState>(GameDetails.configuration.data);
                var duration = DateTime.Now.ToUniversalTime().Subtract(DateTime.Now.UnixTimeStampToDateTime(GameState.CreationDateTime));

        top = ScriptLocalization.Script.GAMEITEM_ONLINE_TOP;
        parameters = new Dictionary<string, object>();
        parameters.Add("PLAYER_NAME", GameDetails.players.First().name);
        parameters.Add("DURATION", Tools.DurationFromSeconds((int)duration.TotalSeconds));

        LocalizationManager.ApplyLocalizationParams(ref top, parameters);

        bottom = ScriptLocalization.Script.GAMEITEM_ONLINE_RESUME_BOTTOM;
        // The details are read as a StatusReport; the local player's id is the report entry whose
        // w_w_w_id matches the connected player.
        StatusReport statusReport = GameDetails as StatusReport;
        var localPlayerId = statusReport.players.Find(p => p.w_w_w_id == PersistenceManager.Persistence.ConnectedPlayer.w_w_w_id).id;
        // Ids start at 1 here, so player id 3 reads clock[2].
        var clock = statusReport.clock[localPlayerId -1];

        var gameInitializationEventsPlayerSeatIndex = 1;
        GameInitializationEvent gameInitializationEvent = GameState.Events.First() as GameInitializationEvent;
        GameState.PlayerSeats = gameInitializationEvent.PlayerParameters.ConvertAll(pp => pp.ToPlayerSeat(gameInitializationEventsPlayerSeatIndex++));

        // GetPlayers runs on the freshly rebuilt seats, and its Index values are matched against
        // the report's local and active ids.
        BangGameEngine bangGameEngine = new BangGameEngine();
        List<Player> playersRefreshed = bangGameEngine.GetPlayers(GameState, localPlayerId);
        Player localPlayer = playersRefreshed.Find(p => p.Index == localPlayerId);
        Player activePlayer = playersRefreshed.Find(p => p.Index == statusReport.active_player);
        com.zenmerix.Player activePlayerFromStateReport = statusReport.players.Find(p => p.id == statusReport.active_player);
        // The bot flag comes from the report's entry for the active player.
        bool isOnNonOpenedBotTurn = activePlayerFromStateReport.is_bot;

		// A missing role sprite only logs; GetValueOrDefault then gives null and the ?. leaves the
		// sprite name empty.
		if (!LobbyResourceManager.Instance.RoleSprites.ContainsKey(localPlayer.Role))
			Debug.LogWarning($"GameItemUI.InitOnlineGameInProgress - Key {localPlayer.Role} not in RoleSprites dic");

        parameters = new Dictionary<string, object>();
        parameters.Add("TOTAL_PLAYERS", statusReport.configuration.max_players.ToString());
        // The int cast binds before the division, so a remaining value of 90500 becomes 90 seconds
        // with the fraction dropped.
        parameters.Add("DURATION", Tools.DurationFromSeconds((int)clock.clock.remaining / 1000));
		parameters.Add("ROLE_ICON", $"<sprite name=\"{LobbyResourceManager.Instance.RoleSprites.GetValueOrDefault(localPlayer.Role)?.name}\"/>");
        // The key is "Script/" plus the role's name in capitals, so a role printing as Abc reads
        // Script/ABC.
        parameters.Add("ROLE_NAME", ScriptLocalization.Get("Script/" + localPlayer.Role.ToString().ToUpper()));

		// Both players come from the same list, so this reference comparison is true only when the
		// ids matched the same entry.
		if (localPlayer == activePlayer)
			parameters.Add("PLAYER_TURN", ScriptLocalization.Game.YOUR_TURN);
		else
		{
			string playerTurnMessage = ScriptLocalization.Script.TURN_OF;
			Dictionary<string, object> paramsPlayerName = new Dictionary<string, object>();
			paramsPlayerName.Add("PLAYER_NAME", activePlayerFromStateReport.name);

			LocalizationManager.ApplyLocalizationParams(ref playerTurnMessage, paramsPlayerName);
			parameters.Add("PLAYER_TURN", playerTurnMessage);
		}
		
        // The warning shows when it is the local player's turn or the active player is a bot.
        if (statusReport.active_player == localPlayer.Index || isOnNonOpenedBotTurn)
			parameters.Add("WARNING_ICON", "<sprite name=\"Icon_Warning\"/>");
		else
			parameters.Add("WARNING_ICON", string.Empty);

        LocalizationManager.ApplyLocalizationParams(ref bottom, parameters);

        ui.InformationTopText.text = top;
        ui.InformationBottomText.text = bottom;
    }

    void InitOnlineGameOutcome()
    {
        // Same setup as the in-progress row, but DURATION is the time since creation and the
        // warning sprite is always added.
        if (GameDetails == null || GameDetails.players.Count == 0)
        {
            Hide();
            return;
        }

        string top = string.Empty;
        string bottom = string.Empty;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        GameState = SaloonView.Instance.LobbyGameLogic.ServerConnection.DeseralizeData<BangGameState>(GameDetails.configuration.data);
        var duration = DateTime.Now.ToUniversalTime().Subtract(DateTime.Now.UnixTimeStampToDateTime(GameState.CreationDateTime));

        top = ScriptLocalization.Script.GAMEITEM_ONLINE_TOP;
        parameters = new Dictionary<string, object>();
        parameters.Add("PLAYER_NAME", GameDetails.players.First().name);
        parameters.Add("DURATION", Tools.DurationFromSeconds((int)duration.TotalSeconds));

        LocalizationManager.ApplyLocalizationParams(ref top, parameters);

        bottom = ScriptLocalization.Script.GAMEITEM_ONLINE_OUTCOME_BOTTOM;
        StatusReport statusReport = GameDetails as StatusReport;
        var localPlayerId = statusReport.players.Find(p => p.w_w_w_id == PersistenceManager.Persistence.ConnectedPlayer.w_w_w_id).id;

        var gameInitializationEventsPlayerSeatIndex = 1;
        GameInitializationEvent gameInitializationEvent = GameState.Events.First() as GameInitializationEvent;
        GameState.PlayerSeats = gameInitializationEvent.PlayerParameters.ConvertAll(pp => pp.ToPlayerSeat(gameInitializationEventsPlayerSeatIndex++));

        var gameOverEvent = GameState.Events.FindLast(e => e is GameOverEvent);

        BangGameEngine bangGameEngine = new BangGameEngine();
        List<Player> playersRefreshed = bangGameEngine.GetPlayers(GameState, localPlayerId);
        Player localPlayer = playersRefreshed.Find(p => p.Index == localPlayerId);

        parameters = new Dictionary<string, object>();
        parameters.Add("TOTAL_PLAYERS", statusReport.configuration.max_players.ToString());
        parameters.Add("DURATION", Tools.DurationFromSeconds((int)duration.TotalSeconds));
        parameters.Add("ROLE_ICON", $"<sprite name=\"{LobbyResourceManager.Instance.RoleSprites.GetValueOrDefault(localPlayer.Role)?.name}\"/>");
        parameters.Add("ROLE_NAME", ScriptLocalization.Get("Script/" + localPlayer.Role.ToString().ToUpper()));
		parameters.Add("WARNING_ICON", "<sprite name=\"Icon_Warning\"/>");

		LocalizationManager.ApplyLocalizationParams(ref bottom, parameters);

        ui.InformationTopText.text = top;
        ui.InformationBottomText.text = bottom;
    }

    public void Hide()
    {
        // A coroutine can only start on an active object, so hiding an inactive row does nothing
        // and its data stays.
        if (gameObject.activeInHierarchy)
            StartCoroutine(HideAsync());
    }

    /// <summary>
    /// Data is cleared before the shrink, so a Refresh during the animation hides the row again
    /// instead of showing stale text.
    /// </summary>
    public IEnumerator HideAsync(bool deactivate = true)
    {
        Visibility = Visibility.Hidden;
        GameDetails = null;
        FileName = string.Empty;
        GameId = -1;
        GameState = null;

        // Shrinks the row to a preferred size of one over 0.5 s and waits until the tween
        // finishes.
        yield return ui.LayoutElement.DOPreferredSize(Vector2.one, 0.5f).WaitForCompletion();

        // Passing false keeps the object active so that the calling coroutine can go on after the
        // shrink.
        if (deactivate)
            gameObject.SetActive(false);
    }

    #region Button Events
    public void LoadGame()
    {
        if (_gameItemType == GameItemType.SavedGame)
        {
            SaloonView.Instance.LoadGame(GameState);
        }
        else
        {
            SaloonView.Instance.ResumeOnlineGame(GameDetails);
        }
    }

    public void DeclineInvitation()
    {
        SaloonView.Instance.DeclineInvitation(GameId);
    }

    public void AcceptInvitation()
    {
        SaloonView.Instance.AcceptInvitation(GameId);
    }

    public void ShowOpenedGame()
    {
        SaloonView.Instance.ShowOpenedGame(GameDetails);
    }

    public void DeleteLocalGame()
    {
        // The file is deleted only in the confirm callback given to the popup.
        SaloonView.Instance.ui.MessagePopup.Show(ScriptLocalization.Script.GAME_DELETION_CONFIRMATION, () => {
            StartCoroutine(DeleteLocalGameValidation());
        }, null, true, true, false);
    }

    /// <summary>
    /// FileName is read before HideAsync clears it; the shrink keeps the object active because
    /// deactivating it would stop this coroutine before the panel refresh, so deactivation comes
    /// last.
    /// </summary>
    IEnumerator DeleteLocalGameValidation()
    {
        SaveManager.DeleteSavedGame(FileName);
        yield return HideAsync(false);
        SaloonView.Instance.ui.LocalGamePanel.Refresh();
        gameObject.SetActive(false);
    }
    #endregion
}
