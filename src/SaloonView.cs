/*
 * Drives the saloon lobby scene: on Start it sets up persistence, hides every panel, creates a
 * LobbyGameLogic over the network connection and then shows either the online or the local panel.
 * Other code reaches it through the static Instance to load a game, join or resume online games
 * and answer invitations, and most of these calls forward to LobbyGameLogic. Joining a private
 * game waits on the password popup first.
 */
using System;
using System.Collections;
using RentaBex.Bang.Logic;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Manager;
using Assets.Code.Manager;
using Assets.Code.View;
using com.zenmerix;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaloonView : SerializedMonoBehaviour
{
    #region  Inspector Variables

    public UI ui;

    #endregion

    #region Private Variables

    public static SaloonView Instance;

    [HideInInspector] public LobbyGameLogic LobbyGameLogic;

    #endregion

    public static string SceneName => "2_Saloon";

    /// <summary>
    /// Instance points at whichever SaloonView was enabled last and is not cleared on disable.
    /// </summary>
    private void OnEnable()
    {
        Instance = this;
    }

    public void Start()
    {
        Application.targetFrameRate = 30;
        // PersistenceManager.Init runs before any read of PersistenceManager.Persistence below and
        // in ShowPanel.
        PersistenceManager.Init();
        ui.LocalGamePanel.gameObject.SetActive(false);
        ui.LocalCreateGamePanel.gameObject.SetActive(false);
        ui.OnlineGamePanel.gameObject.SetActive(false);
        ui.OnlineCreateGamePanel.gameObject.SetActive(false);
        ui.OnlineWaitingPlayersPanel.gameObject.SetActive(false);


        LobbyGameLogic = new LobbyGameLogic(NordadexNetManager.Instance.ServerConnection,
            PersistenceManager.Persistence);
        LobbyGameLogic.LogEnabled = NordadexNetManager.Instance.LogLogicEnabled;

        LoadingView.Init();

        SidePanelView.Instance?.Show(0.3f);

        SoundManager.Instance.PlayMenuMusic();
        ShowPanel();
    }

    private void ShowPanel()
    {
        if (PersistenceManager.Persistence.ShowOnlineSaloon)
        {
            ui.LocalGamePanel.AnimHidePrevious();
            ui.OnlineGamePanel.AnimShowNext();
            // The lobby logic is only started when a connected player is stored.
            if (PersistenceManager.Persistence.ConnectedPlayer != null)
            {
                LobbyGameLogic.Init();
            }
        }
        else
        {
            ui.LocalGamePanel.AnimShowNext();
        }
    }

    public void AuthenticatedForDebug(bool isMainPlayer)
    {
        StartCoroutine(DebugCreateGame(isMainPlayer));
    }

    IEnumerator DebugCreateGame(bool isMainPlayer)
    {
        // Does nothing when more than 30 seconds have passed since startup.
        if (Time.realtimeSinceStartup > 30)
            yield break;
        ShowPanel();
        // The main player opens the create panel, adds three empty slots and creates the game,
        // with pauses between the steps; other players just open the next panel.
        if (isMainPlayer)
        {
            yield return new WaitForSeconds(1f);
            ui.OnlineGamePanel.ShowNext();
            yield return new WaitForSeconds(1f);
            for (var i = 0; i < 3; i++)
            {
                ui.OnlineCreateGamePanel.AddEmptySlot();
            }

            yield return new WaitForSeconds(0.3f);
            ui.OnlineCreateGamePanel.CreateGame();
        }
        else
        {
            ui.OnlineGamePanel.ShowNext();
        }

        yield return null;
    }

    public void LoadGame(BangGameState gameState)
    {
        // Marks the game as SpecificSeat and stores the state in persistence before loading the
        // game scene.
        PersistenceManager.Persistence.GameType = GameType.SpecificSeat;
        PersistenceManager.Persistence.GameState = gameState;
        LoadingView.Instance.LoadScreen(GameView.SceneName, true, false);
    }

    public void AcceptInvitation(int gameId)
    {
        LobbyGameLogic.AcceptInvitation();
    }

    public void DeclineInvitation(int gameId)
    {
        LobbyGameLogic.DeclineInvitation();
    }

    public void ShowOpenedGame(IGameDetails gameDetails)
    {
        StartCoroutine(ShowOpenedGameAsync(gameDetails));
    }

    public IEnumerator ShowOpenedGameAsync(IGameDetails gameDetails)
    {
        string passwordString = string.Empty;

        // For a private game, a cancelled password popup stops here without joining; otherwise the
        // typed text becomes the password, which stays empty for public games.
        if (gameDetails.configuration.@private)
        {
            var interaction = ui.PasswordPopup.Show();
            yield return interaction;
            if (interaction.Current.Return == YieldUserInteraction.UserInteractionType.Cancel)
                yield break;
            passwordString = ui.PasswordPopup.ui.PasswordInputField.text;
        }

        LobbyGameLogic.JoinGame(gameDetails, passwordString);
        // After the join request, the waiting panel is shown with the game's minimum player count
        // and its current players.
        ui.OnlineGamePanel.ShowNextPanel(ui.OnlineWaitingPlayersPanel);
        ui.OnlineWaitingPlayersPanel.Show(gameDetails.configuration.min_players, gameDetails.players);
    }

    public void ResumeOnlineGame(IGameDetails gameDetails)
    {
        LobbyGameLogic.ResumeSyncGame(gameDetails);
    }

    public void CantReconnnect()
    {
        ui.OnlineGamePanel.ShowPrevious();
    }

    public void OnDestroy()
    {
        // Disposal happens only when the online saloon flag is set at destroy time.
        if (PersistenceManager.Persistence.ShowOnlineSaloon)
        {
            LobbyGameLogic.Dispose();
            LobbyGameLogic = null;
        }
    }

    [Serializable]
    public class UI
    {
        [Title("Panels")]
        public LocalGamePanel LocalGamePanel;
        public LocalCreateGamePanel LocalCreateGamePanel;
        public OnlineGamePanel OnlineGamePanel;
        public OnlineCreateGamePanel OnlineCreateGamePanel;
        public OnlineWaitingPlayersPanel OnlineWaitingPlayersPanel;

        [Title("Popups")]
        public CharacterSelectionPopup CharacterSelectionPopup;
        public Popup MessagePopup;
        public PasswordPopup PasswordPopup;
    }
}
