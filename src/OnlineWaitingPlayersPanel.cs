/*
 * Shows the player slots of the online game the local player is waiting in, with a
 * joined-out-of-total message. Init subscribes once to the lobby logic events. Show deactivates
 * every slot, then Refresh fills slots from a player list that always includes the local player,
 * padding with empty waiting slots up to the requested count. The handlers for accepted or
 * rejected invitations, new players, leaving players, denied joins and open-game lists update
 * single slots by matching w_w_w_id. RefreshGameInformation then recounts the visible slots into
 * the message parameters.
 */
using Assets.Code.View;
using com.zenmerix;
using com.zenmerix.async;
using I2.Loc;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OnlineWaitingPlayersPanel : PlayerSlotsGamePanel, IAnalyticsView
{
    public override string ViewName { get; } = "OnlineWaitingPlayersPanel";

    [System.Serializable]
    public class UI
    {
        [TitleAttribute("Misc")]
        public TextMeshProUGUI Message;
        public LocalizationParamsManager MessageLocalizeParameters;

        [TitleAttribute("Buttons")]
        public ButtonExtended LeaveButton;
    }

    public UI ui;
    /// <summary>
    /// Prevents a second Init from attaching the six handlers again.
    /// </summary>
    bool _isInitialized = false;

    public override void Init()
    {
        base.Init();

        if (!_isInitialized)
        {
            _isInitialized = true;

            SaloonView.Instance.LobbyGameLogic.InvitationAcceptedEvent += LobbyGameLogic_InvitationAcceptedEvent;
            SaloonView.Instance.LobbyGameLogic.InvitationRejectedEvent += LobbyGameLogic_InvitationRejectedEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyNewPlayerEvent += LobbyGameLogic_LobbyNewPlayerEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyPlayerLeftGameEvent += LobbyGameLogic_LobbyPlayerLeftGameEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyJoinDeniedEvent += LobbyGameLogic_LobbyJoinDeniedEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyOpenGameListEvent += LobbyGameLogic_LobbyOpenGameListEvent;
        }
    }

    public void Show(int countPlayers, List<Player> playersInvited = null)
    {
        // Clears every slot first, because Refresh only writes the slots up to countPlayers.
        uiPanel.PlayerSlotUICache.ForEach(lps => lps.Deactivate());

        Refresh(countPlayers, playersInvited);
    }

    private void Refresh(int countPlayers, List<Player> playersInvited)
    {
        // A null list is replaced, but a list that is passed in gets the local player appended to
        // it, and the caller sees that change.
        if (playersInvited == null)
        {
            playersInvited = new List<Player>();
        }

        // Be sure that our player is in the list
        if (!playersInvited.Exists(p => p.w_w_w_id == PersistenceManager.Persistence.ConnectedPlayer.w_w_w_id))
        {
            playersInvited.Add(PersistenceManager.Persistence.ConnectedPlayer);
        }

        // The slot count is raised to the list size. Example: a count of 4 with 2 players fills
        // slots 0 and 1 and leaves 2 and 3 empty and waiting; a count of 2 with 3 players fills 3
        // slots.
        if (countPlayers < playersInvited.Count)
        {
            countPlayers = playersInvited.Count;
        }

        // Set default slot players
        for (int i = 0; i < countPlayers; i++)
        {
            if (i < playersInvited.Count)
            {
                AddPlayer(playersInvited[i], i);
            }
            else
            {
                // PlayerSlotUICache must have at least countPlayers entries, or the indexer
                // throws.
                uiPanel.PlayerSlotUICache[i].SetOnlineEmptySlotWaiting();
            }
        }

        RefreshGameInformation();
    }

    public void RefreshGameInformation()
    {
        // Joined counts visible slots holding a player, and total counts all visible slots.
        // Example: 2 filled and 2 empty visible slots give 2 and 4.
        var joinedPlayers = uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible() && ps.OnlinePlayer != null).Count;
        var activatedPlayers = uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()).Count;
        ui.Message.gameObject.SetActive(true);
        ui.MessageLocalizeParameters.SetParameterValue("COUNT_PLAYERS_ACTIVATED", joinedPlayers.ToString());
        ui.MessageLocalizeParameters.SetParameterValue("TOTAL_PLAYERS", activatedPlayers.ToString());
    }

    private void AddPlayer(Player player, int index)
    {
        // Indexes the cache directly; the null check covers only a null entry, not an index past
        // the end.
        var uiPlayerSlot = uiPanel.PlayerSlotUICache[index];
        if (uiPlayerSlot != null)
        {
            bool isLocalPlayer = (player.w_w_w_id == PersistenceManager.Persistence.ConnectedPlayer.w_w_w_id);

            uiPlayerSlot.Visibility = Visibility.Visible;

            if (isLocalPlayer)
            {
                uiPlayerSlot.SetOnlineCurrentPlayerInSlot();
            }
            else
            {
                uiPlayerSlot.SetOnlinePlayer(player);
            }
            // Icons are reset on every add, then the accept icon is restored if persistence lists
            // this player's w_w_w_id as having accepted.
            uiPlayerSlot.ui.AcceptIcon.gameObject.SetActive(false);
            uiPlayerSlot.ui.DeclineIcon.gameObject.SetActive(false);
            uiPlayerSlot.ui.DeleteButton.gameObject.SetActive(false);

            if (PersistenceManager.Persistence.InvitationAcceptedByPlayers != null &&
                PersistenceManager.Persistence.InvitationAcceptedByPlayers.Contains(player.w_w_w_id))
            {
                uiPlayerSlot.ui.AcceptIcon.gameObject.SetActive(true);
            }

            // Keeps the slot's place in the hierarchy equal to the player's position in the list.
            uiPlayerSlot.ui.RectTransform.SetSiblingIndex(index);
        }
    }

    public void RemovePlayer(Player player)
    {
        // A player with no slot is ignored; a found slot is emptied and left waiting rather than
        // hidden.
        var uiPlayerSlot = GetLobbyPlayerSlot(player);
        if (uiPlayerSlot != null)
        {
            uiPlayerSlot.SetOnlineEmptySlotWaiting();
        }
    }

    public void ShowDenied(LobbyJoinDeniedRequest.JoinError cause)
    {
        uiPanel.PlayerSlotUICache.ForEach(lps => lps.Deactivate());
        ui.Message.gameObject.SetActive(false);

        // The popup callback calls the base ShowPrevious directly, so this class's override, which
        // leaves the waiting game, is skipped.
        SaloonView.Instance.ui.MessagePopup.Show(string.Format("You can't join the game : {0}", cause), () => { base.ShowPrevious(); });
    }

    public void PlayerAcceptInvitation(Player player)
    {
        var uiPlayerSlot = GetLobbyPlayerSlot(player);
        if (uiPlayerSlot != null)
        {
            uiPlayerSlot.ui.AcceptIcon.gameObject.SetActive(true);
        }
    }

    public void PlayerRejectInvitation(Player player)
    {
        var uiPlayerSlot = GetLobbyPlayerSlot(player);
        if (uiPlayerSlot != null)
        {
            uiPlayerSlot.ui.DeclineIcon.gameObject.SetActive(true);
        }

        ui.Message.gameObject.SetActive(true);
        // Overwrites the message text directly rather than through the localization parameters.
        ui.Message.text = $"{player.name} rejected the invitation.\r\nThe game is cancelled";
    }

    private PlayerSlotUI GetLobbyPlayerSlot(Player player)
    {
        return uiPanel.PlayerSlotUICache.Find(lps => lps.OnlinePlayer != null && lps.OnlinePlayer.w_w_w_id == player.w_w_w_id);
    }

    public override void ShowPrevious()
    {
        // Leaves the waiting game on the lobby logic before the base navigation runs.
        SaloonView.Instance.LobbyGameLogic.LeaveCurrentWaitingGame();
        base.ShowPrevious();
    }

    /// <summary>
    /// A missing current game is only logged; JoinGame is called with the stored value either way.
    /// </summary>
    void AuthenticationLogic_ReconnectedToServerEvent()
    {
        if (PersistenceManager.Persistence.CurrentGameDetails == null)
        {
            Debug.LogWarning($"AuthenticationLogic_ReconnectedToServerEvent - PersistenceManager.Persistence.CurrentGameDetails is NULL");
        }
        SaloonView.Instance.LobbyGameLogic.JoinGame(PersistenceManager.Persistence.CurrentGameDetails);
    }

    private void LobbyGameLogic_InvitationRejectedEvent(Player player)
    {
        PlayerRejectInvitation(player);
    }

    void LobbyGameLogic_InvitationAcceptedEvent(Player player)
    {
        PlayerAcceptInvitation(player);
    }

    void LobbyGameLogic_LobbyJoinDeniedEvent(LobbyJoinDeniedRequest lobbyJoinDeniedRequest)
    {
        ShowDenied(lobbyJoinDeniedRequest.cause);
    }

    void LobbyGameLogic_LobbyNewPlayerEvent(LobbyNewPlayerRequest lobbyNewPlayerRequest)
    {
        // Uses min_players as the slot count and passes the game's own player list, which Refresh
        // may append the local player to; slots are not deactivated first, unlike Show.
        Refresh(lobbyNewPlayerRequest.game.configuration.min_players, lobbyNewPlayerRequest.game.players);
    }

    void LobbyGameLogic_LobbyPlayerLeftGameEvent(long gameId, Player leavingPlayer, bool isCurrentWaitingGame)
    {
        // Leaves from other games are ignored here.
        if (isCurrentWaitingGame)
        {
            RemovePlayer(leavingPlayer);
            RefreshGameInformation();
        }
    }

    void LobbyGameLogic_LobbyOpenGameListEvent(GameList gameList)
    {
        // Without a current game the method returns before the message is recounted.
        if (PersistenceManager.Persistence.CurrentGameDetails == null)
        {
            return;
        }

        var gameDetails = gameList?.games?.Find(g => g.game_id == PersistenceManager.Persistence.CurrentGameDetails.game_id);
        if (gameDetails != null)
        {
            // Make list of slots already existing that isn't in the source list of players
            var lobbyPlayerSlots = uiPanel.PlayerSlotUICache.FindAll(lps => lps.OnlinePlayer != null);
            // Slots whose player no longer appears in the server's list are emptied.
            var playersSlotsToRemove = lobbyPlayerSlots.FindAll(lps => !gameDetails.players.Exists(p => p.w_w_w_id == lps.OnlinePlayer.w_w_w_id));
            playersSlotsToRemove.ForEach(lps => RemovePlayer(lps.OnlinePlayer));
            // Emptied slots are dropped from the local list so that the check below sees only
            // players still in the game.
            lobbyPlayerSlots.RemoveAll(ps => playersSlotsToRemove.Contains(ps));

            // Then, for all players not existing in slots, add them
            var playersToAdd = gameDetails.players.FindAll(p => !lobbyPlayerSlots.Exists(lps => lps.OnlinePlayer.w_w_w_id == p.w_w_w_id));
            // The server list position becomes the slot index. Example: players A, B and C, with
            // slots for A and C kept, puts B in slot 1.
            playersToAdd.ForEach(p => AddPlayer(p, gameDetails.players.IndexOf(p)));
        }

        RefreshGameInformation();
    }


    protected override void OnDestroy()
    {
        // Runs the base cleanup first, then detaches the six handlers attached in Init if the
        // lobby logic still exists.
        base.OnDestroy();

        if (SaloonView.Instance?.LobbyGameLogic != null)
        {
            SaloonView.Instance.LobbyGameLogic.InvitationAcceptedEvent -= LobbyGameLogic_InvitationAcceptedEvent;
            SaloonView.Instance.LobbyGameLogic.InvitationRejectedEvent -= LobbyGameLogic_InvitationRejectedEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyNewPlayerEvent -= LobbyGameLogic_LobbyNewPlayerEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyPlayerLeftGameEvent -= LobbyGameLogic_LobbyPlayerLeftGameEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyJoinDeniedEvent -= LobbyGameLogic_LobbyJoinDeniedEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyOpenGameListEvent -= LobbyGameLogic_LobbyOpenGameListEvent;
        }
    }
}
