/*
 * Drives the panel where the connected player sets up an online game with empty seats for others
 * to join. Init seats the connected account in the local slot, hides all other cached slots and
 * resets duration and password. The add button reveals hidden slots as empty seats, and a popup
 * coroutine changes the duration and password. CreateGame builds a server game configuration and
 * an initial game state from the seated slots, finds the sheriff through the game engine to set
 * the turn order, then sends the game and moves to the waiting panel. The header is refreshed
 * again whenever the language changes.
 */
using RentaBex.Bang.Logic.Engine;
using RentaBex.WelviNor.Plugin.Utils;
using Assets.Code.Data;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.View;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class OnlineCreateGamePanel : PlayerSlotsGamePanel, IAnalyticsView
{
    [Serializable]
    public class UI
    {
        //--------------------------------------------------------------------------
        // Inspector
        //--------------------------------------------------------------------------
        [Sirenix.OdinInspector.Title("Header")]
        public TextMeshProUGUI HeaderMessage = null;
        public Localize HeaderMessageLocalize = null;
        public LocalizationParamsManager HeaderMessageLocalizeParameters = null;

        [Sirenix.OdinInspector.Title("Message in list")]
        public TextMeshProUGUI ListMessage = null;

        [Sirenix.OdinInspector.Title("Misc")]
        public GameConfigurationPopup GameConfigurationPopup = null;

        [Sirenix.OdinInspector.Title("Buttons")]
        public ButtonExtended AddSlot = null;
        public ButtonExtended CreateGameButton = null;
    }

    public UI ui = null;

    /// <summary>
    /// The turn duration in minutes, reset to 30 on every Init and changed only through the
    /// configuration popup.
    /// </summary>
    private int _durationInMinutes = 30;
    /// <summary>
    /// An empty password means the game is created as public.
    /// </summary>
    private string _password = string.Empty;

    //--------------------------------------------------------------------------
    // Init
    //--------------------------------------------------------------------------

    #region Mono

    protected override void Start()
    {
        // The header is rebuilt on a language change so that its parameters are applied again. The
        // handler is removed in OnDestroy.
        LocalizationManager.OnLocalizeEvent += LocalizationManager_OnLocalizeEvent;
    }

    protected override void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= LocalizationManager_OnLocalizeEvent;
    }

    private void LocalizationManager_OnLocalizeEvent()
    {
        // Force to Refresh Invitation
        RefreshGameInformation();
    }

    #endregion

    //----------------------------------------------------------------------
    // Init
    //----------------------------------------------------------------------
    public override void Init()
    {
        base.Init();

        if (PersistenceManager.Persistence.ConnectedPlayer != null)
        {
            // Refresh PlayerSlot of local player
            uiPanel.LocalPlayerSlotUI.OnlinePlayer = PersistenceManager.Persistence.ConnectedPlayer;
            uiPanel.LocalPlayerSlotUI.ui.PlayerNameInputField.text = PersistenceManager.Persistence.ConnectedPlayer.name;
        }

        // Disable and hide all player except the local player
        uiPanel.PlayerSlotUICache.ForEach(ps => ps.Deactivate());

        _durationInMinutes = 30;
        _password = string.Empty;

        RefreshButtonsState();
        RefreshGameInformation();

        ShowLocalPlayerAvatar();
    }

    //----------------------------------------------------------------------
    // Add New Player
    //----------------------------------------------------------------------
    public void AddEmptySlot()
    {
        AddPlayerToOnlineGame(PlayerType.EmptySlot);
    }

    /// <summary>
    /// Shows the first hidden cached slot as an empty online seat. The player type passed in is not
    /// read here.
    /// </summary>
    void AddPlayerToOnlineGame(PlayerType playerType)
    {
        PlayerSlotUI playerSlotUI = uiPanel.PlayerSlotUICache.Find(ps => ps.Visibility == Visibility.Hidden);

        // Make sure the ui is at the end of the visible UI list and begin to List the Available UI
        playerSlotUI.ui.RectTransform.SetAsLastSibling();

        // Change card state
        playerSlotUI.SetOnlineEmptySlotCreation();

        RefreshButtonsState();
        RefreshGameInformation();
    }

    //----------------------------------------------------------------------
    // Refresh
    //----------------------------------------------------------------------
    public override void RefreshPlayerSlots()
    {
        uiPanel.PlayerSlotUICache.ForEach(ps => ps.Refresh(false));
        RefreshGameInformation();
    }

    //------------------------------------
    // Refresh the state of button
    public override void RefreshButtonsState()
    {
        // The connected player's slot is outside the cache, hence the added 1. At least four seats
        // in total are needed to create a game.
        int playerAmount = uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()).Count;
        int totalPlayer = 1 + playerAmount; // 1 = Online player
        int hiddenPlayerAmount = uiPanel.PlayerSlotUICache.FindAll(ps => ps.Visibility == Visibility.Hidden).Count;

        ui.CreateGameButton.interactable = totalPlayer >= 4;
        ui.AddSlot.interactable = hiddenPlayerAmount > 0;
    }

    //------------------------------------
    // Invitation
    public void RefreshGameInformation()
    {
        int playerAmount = uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()).Count;
        int totalPlayer = 1 + playerAmount; // 1 = Online player

        // The duration is formatted by Tools and handed to the localized header as its DURATION
        // parameter, together with the player count.
        string gameConfigurationDurationString = Tools.DurationFromMinutes(_durationInMinutes);

        ui.HeaderMessageLocalizeParameters.SetParameterValue("AMOUNT_OF_PLAYERS", totalPlayer.ToString());
        ui.HeaderMessageLocalizeParameters.SetParameterValue("DURATION", gameConfigurationDurationString);

        if (totalPlayer < 4)
        {
            ui.ListMessage.gameObject.SetActive(true);
            ui.HeaderMessage.enabled = false;

            // Important: Mark that the ListMessage must be on last position to avoid graphics artifact
            ui.ListMessage.rectTransform.SetAsLastSibling();
        }
        else
        {
            ui.ListMessage.gameObject.SetActive(false);
            ui.HeaderMessage.enabled = true;
        }
    }

    //------------------------------------
    // Local Player Avatar
    void ShowLocalPlayerAvatar()
    {
        AvatarPortraitLoader.LoadPlayerAvatar(
            PersistenceManager.Persistence.ConnectedPlayer,
            uiPanel.LocalPlayerSlotUI.ui.PlayerPortraitIcon);

        uiPanel.LocalPlayerSlotUI.ui.PlayerPortraitIcon.gameObject.SetActive(true);
    }

    //----------------------------------------------------------------------
    // Game Configuration Popup
    //----------------------------------------------------------------------
    public void ShowGameConfigurationPopup()
    {
        StartCoroutine(ShowGameConfigurationPopupAsync());
    }

    IEnumerator ShowGameConfigurationPopupAsync()
    {
        // The popup opens with the current values. Both are replaced only when the user confirms;
        // any other result keeps them.
        var popupResult = ui.GameConfigurationPopup.Show(_durationInMinutes, _password);

        yield return popupResult;

        if (popupResult.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
        {
            // The slider value is an index into the popup's duration list. For example, slider
            // value 2 picks DurationsInMinutes[2].
            _durationInMinutes = ui.GameConfigurationPopup.DurationsInMinutes[(int)ui.GameConfigurationPopup.ui.DurationSlider.value];
            _password = ui.GameConfigurationPopup.ui.PasswordInputField.text;

            RefreshGameInformation();
        }

        yield return null;
    }

    //----------------------------------------------------------------------
    // Create Online Game
    //----------------------------------------------------------------------
    public override string ViewName { get; } = "OnlineCreateGamePanel";
    public void CreateGame()
    {
        com.zenmerix.async.GameConfiguration gameConfiguration = new com.zenmerix.async.GameConfiguration();

        // Player list
        List<PlayerSlotUI> slots = new List<PlayerSlotUI>();
        // The seat order is the connected player first, then the visible cached slots in cache
        // order.
        slots.Add(uiPanel.LocalPlayerSlotUI);
        slots.AddRange(uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()));

        // Game Name
        string gameOf = ScriptLocalization.Script.GAME_OF;
        var dictionaryParams = new Dictionary<string, object>();
        dictionaryParams.Add("PLAYER_NAME", PersistenceManager.Persistence.ConnectedPlayer.name);
        LocalizationManager.ApplyLocalizationParams(ref gameOf, dictionaryParams, true);

        string password = _password;
        bool isPrivatePassword = !string.IsNullOrEmpty(password);

        // Build the GameState
        gameConfiguration.name = gameOf;
        gameConfiguration.rated = false;
        // Minimum and maximum players are both set to the seat count.
        gameConfiguration.min_players = slots.Count;
        gameConfiguration.max_players = slots.Count;
        gameConfiguration.game_mode = com.zenmerix.async.GameConfiguration.GameMode.Asynchronous;
        // The timeout is in seconds: 30 minutes gives 1800.
        gameConfiguration.@timeout = _durationInMinutes * 60;
        gameConfiguration.@private = isPrivatePassword;

        BangGameState gameState = new BangGameState();
        gameState.CreationDateTime = DateTime.Now.ToUniversalTime().DateTimeToUnixTimeStamp();

        List<PlayerParameter> playerParameters = new List<PlayerParameter>();
        for (int i = 0; i < slots.Count; i++)
        {
            // Only the creator's seat is human. Every other seat is an empty slot with no name.
            PlayerType playerType = PlayerType.EmptySlot;

            if (i == 0)
            {
                playerType = PlayerType.Human;
            }

            PlayerParameter parameter = new PlayerParameter(slots[i].DataCharacter?.KeyName,
                string.Empty, playerType);

            playerParameters.Add(parameter);
            gameState.PlayerSeats.Add(parameter.ToPlayerSeat(i + 1));
        }

        // Compute all guessed player roles
        byte[] allGuessedPlayerRoles = new byte[gameState.PlayerSeats.Count * gameState.PlayerSeats.Count];
        gameState.PlayerRoleGuessed = Tools.EncryptAllGuessedPlayerRoles(allGuessedPlayerRoles);

        int seed = UnityEngine.Random.seed;

        gameState.Events.Add(new GameInitializationEvent(1, playerParameters, seed));

        // Determine the first player, that is the sheriff
        var gameEngine = new BangGameEngine();
        // The lookup reads gameState, which at this point holds the seats and the initialization
        // event. It must therefore come after that event is added and before the turn order is
        // built.
        var sheriff = gameEngine.GetPlayers(gameState).Find(p => p.Role == PlayerRole.Sheriff);
        gameConfiguration.first_player = sheriff.Index;

        for (int i = 0; i < slots.Count; i++)
        {
            gameState.Events.Add(new DrawCardEvent(i + 1, 4, null));
            // The turn order starts at the sheriff and wraps around the 1-based seat numbers. With
            // 4 seats and the sheriff at 3, i = 0..3 gives 3, 4, 1, 2.
            gameState.NextPlayers.Add(((gameConfiguration.first_player - 1 + i) % slots.Count) + 1);   // Because other will be coming after the Sheriff
        }

        // The state is serialized only after all events and the turn order are in place, since the
        // serialized data is what the server receives.
        gameConfiguration.data = SaloonView.Instance.LobbyGameLogic.ServerConnection.SeralizeData<BangGameState>(gameState);
        SaloonView.Instance.LobbyGameLogic.CreateOnlineGame(gameConfiguration, password);
        ShowNext();

        // Show waiting panel with invitation
        SaloonView.Instance.ui.OnlineWaitingPlayersPanel.Show(gameConfiguration.min_players);
    }

    public override void ShowPrevious()
    {
        base.ShowPrevious();

        // Restart existing game scan
        SaloonView.Instance.LobbyGameLogic.StartAskServerAsync();
    }
}
