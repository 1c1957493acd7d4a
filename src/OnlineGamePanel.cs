/*
 * Lists the local player's lobby games in three sections: invitations, resumed games (in progress,
 * or over with an outcome not yet seen) and open games. Init subscribes once to the lobby logic
 * events, calls WhatsNewPussycat, then redraws all three sections. Each event handler replaces or
 * edits its stored list and redraws only the sections it touches. Each redraw marks its items as
 * not refreshed, reuses or instantiates one GameItemUI per game_id, then hides the unmarked
 * leftovers and moves them into a shared cache. Only the open-games redraw takes items back out of
 * that cache.
 */
using Assets.Code.View;
using com.zenmerix;
using com.zenmerix.async;
using I2.Loc;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OnlineGamePanel : PanelOutGame, IAnalyticsView
{
    public override string ViewName { get; } = "OnlineGamePanel";

    [System.Serializable]
    public class UI
    {
        [TitleAttribute("Containers")]
        public ContentSizeFitter InvitationsContainer;
        public ContentSizeFitter ResumedGamesContainer;
        public ContentSizeFitter OpenedGamesContainer;

        [TitleAttribute("Misc")]
        public TextMeshProUGUI NoOpenedGameText;
    }

    public UI ui;

    [TitleAttribute("Prefab")]
    public GameItemUI PrefabGameItemUI;

    /// <summary>
    /// Shared pool of hidden items from all three sections; RefreshOpenedGameItem reuses an entry
    /// only when its GameObject is inactive.
    /// </summary>
    private List<GameItemUI> _cacheGameItemUI = new List<GameItemUI>();
    private List<GameItemUI> _resumedGameItems = new List<GameItemUI>();
    private List<GameItemUI> _openedGameItems = new List<GameItemUI>();
    private List<GameItemUI> _invitationGameItems = new List<GameItemUI>();
    /// <summary>
    /// These three lists are the data the Refresh methods draw from; the event handlers replace
    /// them or edit them in place.
    /// </summary>
    private List<IGameDetails> _invitationGamesList = new List<IGameDetails>();
    private List<StatusReport> _resumedGamesList = new List<StatusReport>();
    private List<IGameDetails> _openedGamesList = new List<IGameDetails>();

    /// <summary>
    /// Guards the subscriptions so that repeated Init calls do not attach each handler again, which
    /// would run it once per extra call.
    /// </summary>
    bool _isInitialized = false;

    /// <summary>
    /// Set on every OnEnable, so it points at whichever instance was enabled last.
    /// </summary>
    public static OnlineGamePanel Instance;

    protected override void OnEnable()
    {
        Instance = this;
    }

    public override void Init()
    {
        base.Init();

        if (!_isInitialized)
        {
            _isInitialized = true;

            SaloonView.Instance.LobbyGameLogic.InvitationArrivedEvent += LobbyGameLogic_InvitationArrivedEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyInvitationListEvent += LobbyGameLogic_LobbyInvitationListEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyResumeGameListEvent += LobbyGameLogic_LobbyResumeGameListEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyOpenGameListEvent += LobbyGameLogic_LobbyOpenGameListEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyPlayerLeftGameEvent += LobbyGameLogic_LobbyPlayerLeftGameEvent;
        }

        // Runs on every Init, not just the first; the three redraws below use the lists already
        // held, and the handlers redraw when new lists arrive.
        SaloonView.Instance.LobbyGameLogic.WhatsNewPussycat();

        RefreshInvitations();
        RefreshResumedGames();
        RefreshOpenedGames();
    }

    void LobbyGameLogic_InvitationArrivedEvent(Player invitedBy, List<Player> invitees)
    {
        RefreshInvitations();
    }

    void LobbyGameLogic_LobbyInvitationListEvent(List<StatusReport> statusReports)
    {
        // Replaces the invitation list wholesale rather than merging, so invitations missing from
        // the report disappear on the next redraw.
        _invitationGamesList = statusReports.ConvertAll(sr => (IGameDetails)sr);
        RefreshInvitations();
    }

    void LobbyGameLogic_LobbyResumeGameListEvent(List<StatusReport> statusReports)
    {
        _resumedGamesList = statusReports;
        RefreshResumedGames();

        // The invitations answered since are no longer shown (the invitation list only comes when some are left)
        var localWwwId = PersistenceManager.Persistence.ConnectedPlayer.w_w_w_id;
        // Keeps an invitation only if the resume list has the same game_id in WAITING_INVITATION
        // status with no confirmation from the local player's id. Example: the report holds game 7
        // waiting, and the local player has already confirmed; invitation 7 is dropped. An
        // invitation whose game is absent from the report is dropped too.
        _invitationGamesList?.RemoveAll(g => !statusReports.Exists(sr => sr.game_id == g.game_id && sr.status == GameStatus.WAITING_INVITATION
            && !sr.invitation.confirmation.Exists(c => c.player_id == sr.players.Find(p => p.w_w_w_id == localWwwId).id)));
        RefreshInvitations();
    }

    void LobbyGameLogic_LobbyOpenGameListEvent(GameList gameList)
    {
        _openedGamesList = gameList.games.ConvertAll(sr => (IGameDetails)sr);

        RefreshOpenedGames();
    }

    void LobbyGameLogic_LobbyPlayerLeftGameEvent(long gameId, Player player, bool isCurrentWaitingGame)
    {
        // The stored game is edited in place, so the leaving player's entries are removed from the
        // same object the open-game item shows; an unknown gameId only triggers the redraw.
        var game = _openedGamesList.Find(gl => gl.game_id == gameId);
        if (game != null)
        {
            game.players.RemoveAll(p => p.w_w_w_id == player.w_w_w_id);
        }
        RefreshOpenedGames();
    }

    public void RefreshInvitations()
    {
        if (_invitationGamesList == null)
        {
            _invitationGamesList = new List<IGameDetails>();
        }

        // The whole invitations container is hidden when the list is empty.
        ui.InvitationsContainer.gameObject.SetActive(_invitationGamesList.Count > 0);

        // One item an invitation, the items of the invitations answered since go back to the cache
        _invitationGameItems.ForEach(gi => gi.IsRefreshed = false);
        foreach (var game in _invitationGamesList)
        {
            // Matching is by game_id, so an item whose GameDetails is null never matches and a new
            // one is instantiated instead.
            var gi = _invitationGameItems.Find(igi => igi.GameDetails?.game_id == game.game_id);
            if (gi == null)
            {
                gi = Instantiate(PrefabGameItemUI, ui.InvitationsContainer.transform);
                _invitationGameItems.Add(gi);
            }
            gi.IsRefreshed = true;
            gi.Show(GameItemUI.GameItemType.Invitation, null, game);
        }
        // Items still unmarked after the loop belong to answered invitations; they are hidden and
        // appended to the shared cache, but unlike the other sections their GameDetails is kept.
        var giToCache = _invitationGameItems.FindAllAndRemove(gi => !gi.IsRefreshed);
        giToCache.ForEach(gi => gi.Hide());
        _cacheGameItemUI.AddRange(giToCache);
    }

    public void RefreshResumedGames()
    {
        // Without lobby logic nothing is redrawn and the stored list stays as it is.
        if (SaloonView.Instance?.LobbyGameLogic == null || gameObject == null)
        {
            return;
        }
        if (_resumedGamesList == null)
        {
            _resumedGamesList = new List<StatusReport>();
        }

        _resumedGameItems.ForEach(gi => gi.IsRefreshed = false);
        var showContainer = false;
        // Sorts the stored list in place; together with SetAsLastSibling in the loop, the
        // container's child order follows this sort.
        _resumedGamesList.Sort(new StatusReportComparer());
        foreach (var sr in _resumedGamesList)
        {
            // The local player's id differs per game, so it is looked up in each report by
            // w_w_w_id.
            var localPlayerId = sr.players.Find(p => p.w_w_w_id == PersistenceManager.Persistence.ConnectedPlayer.w_w_w_id).id;
            var clock = sr.clock.Find(c => c.player_id == localPlayerId);

            // A report that matches neither case below gets no item, and any item it had is cached
            // after the loop.
            bool show = false;
            GameItemUI.GameItemType type = GameItemUI.GameItemType.GameInProgress;
            // game active and not finished
            if (sr.status == GameStatus.IN_PROGRESS && clock.clock.remaining != 0)
            {
                show = true;
            }

            // game finished and outcome to see
            if (sr.status == GameStatus.OVER && sr.outcome_not_seen.Contains(localPlayerId))
            {
                // The two cases are exclusive by status; an OVER game with the local id in
                // outcome_not_seen is drawn as an outcome item.
                show = true;
                type = GameItemUI.GameItemType.GameOutcome;
            }

            if (show)
            {
                // find existing game item
                var gi = _resumedGameItems.Find(rgi => rgi.GameDetails != null && rgi.GameDetails.game_id == sr.game_id);

                // if not existing, create one
                if (gi == null)
                {
                    gi = Instantiate(PrefabGameItemUI, ui.ResumedGamesContainer.transform);
                    _resumedGameItems.Add(gi);
                }

                showContainer = true;
                gi.IsRefreshed = true;

                // reorder 
                gi.transform.SetParent(ui.ResumedGamesContainer.transform);
                // Each shown item is moved to the end in turn, so after the loop the children sit
                // in sorted order.
                gi.transform.SetAsLastSibling();

                gi.Show(type, null, sr);
            }
        }

        // The container is shown only if at least one report produced an item.
        ui.ResumedGamesContainer.gameObject.SetActive(showContainer);

        var giToCache = _resumedGameItems.FindAllAndRemove(gi => gi.IsRefreshed == false);
        giToCache.ForEach(gic =>
        {
            // Clearing GameDetails stops a cached item from matching a game_id lookup later.
            gic.GameDetails = null;
            gic.GameState = null;
            gic.Hide();
        });
        _cacheGameItemUI.AddRange(giToCache);

        // Unity can start a coroutine only on an active object, hence the check; RefreshPanel
        // itself only waits two frames.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(RefreshPanel());
        }
    }

    private void RefreshOpenedGames()
    {
        if (_openedGamesList == null)
        {
            _openedGamesList = new List<IGameDetails>();
        }

        // The empty text depends on the list count, so games skipped for having no players still
        // hide it.
        ui.NoOpenedGameText.gameObject.SetActive(_openedGamesList.Count == 0);
        _openedGameItems.ForEach(gi => gi.IsRefreshed = false);
        foreach (var game in _openedGamesList)
        {
            RefreshOpenedGameItem(game);
        }

        var ogiToCache = _openedGameItems.FindAllAndRemove(ogi => !ogi.IsRefreshed);
        ogiToCache.ForEach(gi =>
        {
            gi.GameDetails = null;
            gi.GameState = null;
            gi.Hide();
        });
        _cacheGameItemUI.AddRange(ogiToCache);

        // Debug path: with DebugIndexUser 3 and the waiting panel inactive, a visible open game
        // whose first player has the first authenticated user's name is opened once it holds
        // exactly 3 players.
        if(PersistenceManager.Persistence.DebugIndexUser > 0 && !SaloonView.Instance.ui.OnlineWaitingPlayersPanel.isActiveAndEnabled)
        { 
            var openedGameItem = _openedGameItems.Find(og => og.Visibility == Visibility.Visible && og.isActiveAndEnabled && og.GameDetails.players[0].name == AuthenticationView.Instance.Users[0].name);
            if(openedGameItem?.GameDetails.players.Count ==  PersistenceManager.Persistence.DebugIndexUser)
            {
                openedGameItem?.ShowOpenedGame();
            }
        }
    }

    private void RefreshOpenedGameItem(IGameDetails gameDetails)
    {
        // A game with no players gets no item, so an item it already had stays unmarked and is
        // cached by the caller.
        if (gameDetails.players == null || gameDetails.players.Count == 0)
        {
            return;
        }
        var openedGameItem = _openedGameItems.Find(gi => gi.GameDetails?.game_id == gameDetails.game_id);

        if (openedGameItem == null)
        {
            // A cached item can come from any section, so it is reparented under the open-games
            // container before use.
            openedGameItem = _cacheGameItemUI.Find(gi => !gi.gameObject.activeSelf);
            if (openedGameItem != null)
            {
                _cacheGameItemUI.Remove(openedGameItem);
                openedGameItem.transform.SetParent(ui.OpenedGamesContainer.transform);
                _openedGameItems.Add(openedGameItem);
            }
        }

        // if not existing, create one
        if (openedGameItem == null)
        {
            openedGameItem = Instantiate(PrefabGameItemUI, ui.OpenedGamesContainer.transform);
            _openedGameItems.Add(openedGameItem);
        }

        openedGameItem.IsRefreshed = true;
        openedGameItem.Show(GameItemUI.GameItemType.OpenedGame, null, gameDetails);
    }

    /// <summary>
    /// Yields two end-of-frame waits and does nothing after them.
    /// </summary>
    private IEnumerator RefreshPanel()
    {
        // resize panel -> wait for end of frame
        yield return new WaitForEndOfFrame();

        // wait again for end of frame
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Stores the game type and state in persistence before the game scene load is requested.
    /// </summary>
    public void LaunchGame(BangGameState gameState)
    {
        PersistenceManager.Persistence.GameType = RentaBex.WelviNor.Plugin.Domain.GameConfiguration.GameType.HomeSchedule;
        PersistenceManager.Persistence.GameState = gameState;

        LoadingView.Instance.LoadScreen(GameView.SceneName);
    }

    public override void ShowNext()
    {
        // Stop to pull into the game
        SaloonView.Instance.LobbyGameLogic.StopAskServerAsync();

        base.ShowNext();
    }

    public override void ShowPrevious()
    {
        // Loads the main menu and leaves the lobby without calling base.ShowPrevious.
        LoadingView.Instance.LoadScreen(MainMenuView.SceneName, false);
        SaloonView.Instance.LobbyGameLogic.ExitLobby();
    }

    protected override void OnDestroy()
    {
        // Detaches the five handlers attached in Init, only if the lobby logic still exists.
        if (SaloonView.Instance.LobbyGameLogic != null)
        {
            SaloonView.Instance.LobbyGameLogic.InvitationArrivedEvent -= LobbyGameLogic_InvitationArrivedEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyInvitationListEvent -= LobbyGameLogic_LobbyInvitationListEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyResumeGameListEvent -= LobbyGameLogic_LobbyResumeGameListEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyOpenGameListEvent -= LobbyGameLogic_LobbyOpenGameListEvent;
            SaloonView.Instance.LobbyGameLogic.LobbyPlayerLeftGameEvent -= LobbyGameLogic_LobbyPlayerLeftGameEvent;
        }
    }
}
