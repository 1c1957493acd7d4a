/*
 * Drives the panel where a player builds a game on this device, mixing humans and computer
 * players. Init rebuilds the roster saved in settings: the first saved entry goes to the local
 * player's own slot, and each further entry takes a hidden slot from the shared cache. A slot
 * counts as seated when it is visible, and buttons and header read that count again on every
 * change. LaunchGame turns the seated slots into a new game state, saves the roster back to
 * settings for the next Init, and loads the game scene.
 */
using RentaBex.Bang.Logic.Engine;
using Assets.Code.Data;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.View;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocalCreateGamePanel : PlayerSlotsGamePanel, IAnalyticsView
{
    [Serializable]
    public class UI
    {
        //--------------------------------------------------------------------------
        // Inspector
        //--------------------------------------------------------------------------
        [Sirenix.OdinInspector.Title("Header")]
        public TextMeshProUGUI HeaderMessage = null;
        public I2.Loc.Localize HeaderMessageLocalize = null;
        public I2.Loc.LocalizationParamsManager HeaderMessageLocalizeParameters = null;

        [Sirenix.OdinInspector.Title("Message in list")]
        public TextMeshProUGUI ListMessage = null;

        [Sirenix.OdinInspector.Title("Buttons")]
        public ButtonExtended AddHumanButton = null;
        public ButtonExtended AddRobotButton = null;
        public ButtonExtended LaunchGameButton = null;
    }

    public string[] LocalPlayerDefaultNames;

    public UI ui = null;

    //----------------------------------------------------------------------
    // Init
    //----------------------------------------------------------------------
    public override void Init()
    {
        base.Init();

        // Disable and hide all player except the local player
        uiPanel.PlayerSlotUICache.ForEach(ps => ps.Deactivate());

        // The name source is chosen in order: connected account, then first saved local entry,
        // then the localized default name.
        if (PersistenceManager.Persistence.ConnectedPlayer != null)
        {
            // Refresh PlayerSlot of local player
            uiPanel.LocalPlayerSlotUI.ui.PlayerNameInputField.text = PersistenceManager.Persistence.ConnectedPlayer.name;
        }
        else if (PersistenceManager.Persistence.Settings.LocalPlayerParameters.Count > 0)
        {
            // Refresh PlayerSlot of local player
            uiPanel.LocalPlayerSlotUI.ui.PlayerNameInputField.text = PersistenceManager.Persistence.Settings.LocalPlayerParameters.First().Name;
        }
        else
        {
            uiPanel.LocalPlayerSlotUI.ui.PlayerNameInputField.text = I2.Loc.ScriptLocalization.Saloon.DEFAULT_PLAYER_NAME;
            uiPanel.LocalPlayerSlotUI.Refresh();
        }

        // Entry 0 is always the local player's slot, which matches the order LaunchGame saves in,
        // with the local slot first.
        for (int i = 0; i < PersistenceManager.Persistence.Settings.LocalPlayerParameters.Count; i++)
        {
            PlayerParameter playerSetting = PersistenceManager.Persistence.Settings.LocalPlayerParameters[i];

            PlayerSlotUI playerSlotUI;

            if (i == 0)
            {
                playerSlotUI = uiPanel.LocalPlayerSlotUI;
            }
            else
            {
                playerSlotUI = AddPlayerToLocalGame(playerSetting.PlayerType);

                playerSlotUI.ui.PlayerNameInputField.text = playerSetting.Name;
            }

            // List.Find returns null when no character has the saved key, so the slot is refreshed
            // with no character.
            playerSlotUI.DataCharacter = DataManager.Instance.DataCharacters.Find(dc => dc.KeyName == playerSetting.DataCharacterKeyName);
            playerSlotUI.Refresh();
        }

        RefreshButtonsState();
        RefreshGameInformation();
    }

    //--------------------------------------------------------------------------
    // Add computer & human
    //--------------------------------------------------------------------------
    public void AddHumanToLocalGame()
    {
        AddPlayerToLocalGame(PlayerType.Human);
    }

    public void AddRobotToLocalGame()
    {
        AddPlayerToLocalGame(PlayerType.Computer);
    }

    /// <summary>
    /// Takes the first hidden cached slot, shows it as a new local seat and gives it a default name
    /// that no other seated cached slot is using. Both button handlers above call this, and so does
    /// Init when it restores saved entries, which then overwrite the name.
    /// </summary>
    PlayerSlotUI AddPlayerToLocalGame(PlayerType playerType)
    {
        PlayerSlotUI playerSlotUI = uiPanel.PlayerSlotUICache.Find(ps => ps.Visibility == Visibility.Hidden);

        // Make sure the ui is at the end of the visible UI list and begin to List the Available UI
        playerSlotUI.ui.RectTransform.SetAsLastSibling();

        // Change card state
        playerSlotUI.SetLocalPlayerCreation(playerType);

        // The new slot is removed from the list so its own text does not block a name. Only cached
        // slots are checked, so the local player's slot is not. For example, with default names
        // [A, B, C] and seated slots named A and C, the new slot gets B.
        List<PlayerSlotUI> playerSlots = uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible());
        playerSlots.Remove(playerSlotUI);
        List<String> defaultNames = new List<String>(LocalPlayerDefaultNames);
        defaultNames.RemoveAll(n => playerSlots.Exists(p => p.ui.PlayerNameInputField.text == n));

        playerSlotUI.ui.PlayerNameInputField.text = defaultNames.First();
        // Only human names can be edited; computer seats keep the name given here.
        playerSlotUI.ui.PlayerNameInputField.interactable = playerType == PlayerType.Human;

        RefreshButtonsState();
        RefreshGameInformation();

        return playerSlotUI;
    }

    // ----------------------------------------------------------------------
    // Refresh
    // ----------------------------------------------------------------------
    public override void RefreshPlayerSlots()
    {
        uiPanel.PlayerSlotUICache.ForEach(ps => ps.Refresh(false));
        RefreshGameInformation();
    }

    //------------------------------------
    // Refresh the state of button
    public override void RefreshButtonsState()
    {
        // The local player's slot is outside the cache, hence the added 1. Three visible cached
        // slots give 4 in total, which is enough to launch.
        int playerAmount = uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()).Count;
        int totalPlayer = 1 + playerAmount; // 1 = Local player
        int hiddenPlayerAmount = uiPanel.PlayerSlotUICache.FindAll(ps => ps.Visibility == Visibility.Hidden).Count;

        ui.LaunchGameButton.interactable = totalPlayer >= 4;
        // Adding stays possible while at least one cached slot is still hidden.
        ui.AddHumanButton.interactable = hiddenPlayerAmount > 0;
        ui.AddRobotButton.interactable = hiddenPlayerAmount > 0;
    }

    //------------------------------------
    // Invitation
    public void RefreshGameInformation()
    {
        int playerAmount = uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()).Count;
        int totalPlayer = 1 + playerAmount; // 1 = Local player

        // The header text reads the total through its localization parameter, so it is updated
        // even while the header is hidden.
        ui.HeaderMessageLocalizeParameters.SetParameterValue("AMOUNT_OF_PLAYERS", totalPlayer.ToString());

        // Below four players the list message replaces the header.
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


    //----------------------------------------------------------------------
    // Launch Game
    //----------------------------------------------------------------------
    public override string ViewName { get; } = "LocalCreateGamePanel";
    public void LaunchGame()
    {
        // Use Persistence to initialise the game
        PersistenceManager.Persistence.GameType = RentaBex.WelviNor.Plugin.Domain.GameConfiguration.GameType.Local;

        BangGameState gameState = new BangGameState();
        // The creation time is stored as a Unix timestamp in UTC.
        gameState.CreationDateTime = DateTime.Now.ToUniversalTime().DateTimeToUnixTimeStamp();

        List<PlayerParameter> playerParameters = new List<PlayerParameter>();

        // Seats follow this order: the local player first, then the visible cached slots in cache
        // order, not in their order on screen.
        List<PlayerSlotUI> slots = new List<PlayerSlotUI>();
        slots.Add(uiPanel.LocalPlayerSlotUI);
        slots.AddRange(uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()));

        int i = 1;
        foreach (PlayerSlotUI slot in slots)
        {
            // Computer seats are stored with an empty name. A missing character gives a null key
            // through the ?. operator.
            PlayerParameter parameter = new PlayerParameter(slot.DataCharacter?.KeyName,
                slot.PlayerType == PlayerType.Human ? slot.ui.PlayerNameInputField.text : string.Empty, slot.PlayerType);

            playerParameters.Add(parameter);
            // Seat numbers start at 1 and go up with the order of the slots list.
            gameState.PlayerSeats.Add(parameter.ToPlayerSeat(i));
            i++;
        }

        gameState.Events.Add(new GameInitializationEvent(1, playerParameters, UnityEngine.Random.seed));

        for (int index = 0; index < slots.Count; index++)
        {
            // One draw event is added per seat, with seat numbers index + 1 matching the numbering
            // above.
            gameState.Events.Add(new DrawCardEvent(index + 1, 4, null));
        }

        PersistenceManager.Persistence.GameState = gameState;

        // Save the settings because we did it again
        PersistenceManager.Persistence.Settings.LocalPlayerParameters = playerParameters;
        PersistenceManager.Persistence.SaveSettings();

        // Go to Game
        LoadingView.Instance.LoadScreen(GameView.SceneName, true, false);
    }
}
