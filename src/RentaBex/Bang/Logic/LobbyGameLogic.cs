/*
 * Client lobby logic that listens to server connection events, keeps the shared Persistence fields
 * (current game details, the list of players who accepted an invitation, game type) in step with
 * them, and passes them on to listeners through EventManager's queue. Init subscribes once, sends
 * the lobby-enter request and starts a coroutine that calls WhatsNewPussycat every five seconds.
 * Joining or resuming a game stops that polling, and leaving a waiting game restarts it. Dispose
 * reports exit analytics, sends the lobby-exit request when connected and removes every handler
 * Init added. The three counters hold -1 until the player list, the open-game list and the status
 * reports have each arrived, and lobby-start analytics wait for all three.
 */
using System.Collections.Generic;
using RentaBex.Common.Plugin.Manager.Coroutine;
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.Common.Plugin.Utils;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Network;
using Assets.Code.Manager;
using Assets.Code.Model.Persistence;
using Assets.Code.View;
using com.zenmerix;
using com.zenmerix.async;
using UnityEngine;
using GameType = RentaBex.WelviNor.Plugin.Domain.GameConfiguration.GameType;

namespace RentaBex.Bang.Logic
{
    [System.Serializable]
	public class LobbyGameLogic : RentaBex.WelviNor.Plugin.Logic.LogicBase<BangGameState>, System.IDisposable
	{
        /// <summary>
        /// WaitingGame lets a status report open the game scene on its own, StartingGame tells
        /// Dispose that a game is being started, and ExitLobby ends the polling loop.
        /// </summary>
        private enum LobbyState
        {
            None,
            WaitingGame,
            ExitLobby,
            StartingGame,
        }

        /// <summary>
        /// Each of these events is raised through EventManager.Instance.QueueEvent rather than
        /// invoked directly, and only when it has subscribers.
        /// </summary>
        public event System.Action<GameList> LobbyOpenGameListEvent;
        public event System.Action<List<StatusReport>> LobbyResumeGameListEvent;
        public event System.Action<List<StatusReport>> LobbyInvitationListEvent;
        public event System.Action<Player, List<Player>> InvitationArrivedEvent;
        public event System.Action<Player> InvitationAcceptedEvent;
        public event System.Action<Player> InvitationRejectedEvent;
        public event System.Action<LobbyNewPlayerRequest> LobbyNewPlayerEvent;
        /// <summary>
        /// The arguments are the game id, the leaving player, and whether that game is the one
        /// stored in Persistence.CurrentGameDetails.
        /// </summary>
        public event System.Action<long, Player, bool> LobbyPlayerLeftGameEvent;
        public event System.Action<LobbyJoinDeniedRequest> LobbyJoinDeniedEvent;

        private string _debugModuleName = "LobbyGameLogic";

        private LobbyState _lobbyState;

        private Coroutine _askServerAsyncCoroutine;

        /// <summary>
        /// -1 means no count has arrived from the server yet.
        /// </summary>
        private int _countPlayer = -1;
        private int _countOpenGames = -1;
        private int _countOngoingGames = -1;
        /// <summary>
        /// Set once LobbyStart analytics has been sent, so it goes out at most once per Init.
        /// </summary>
        private bool _lobbyStartAnalyticsSent;

        /// <summary>
        /// Keeps a second Init call from subscribing every handler twice.
        /// </summary>
        private bool _isInitialized;

        public LobbyGameLogic(ServerConnection serverConnection, BangPersistence persistence) : base(serverConnection, persistence)
        { }

        public void Init()
        {
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;

            ServerConnection.GameStatusReportAllEvent += ServerConnection_GameStatusReportAllEvent;
            ServerConnection.GameCreatedEvent += ServerConnection_GameCreatedEvent;
            ServerConnection.LobbyGameListEvent += ServerConnection_LobbyGameListEvent;
            ServerConnection.LobbyGameCreatedEvent += ServerConnection_LobbyGameCreatedEvent;
            ServerConnection.LobbyNewPlayerEvent += ServerConnection_LobbyNewPlayerEvent;
            ServerConnection.LobbyPlayerLeftGameEvent += ServerConnection_LobbyPlayerLeftGameEvent;
            ServerConnection.LobbyJoinDeniedEvent += ServerConnection_LobbyJoinDeniedEvent;
            ServerConnection.LobbyPlayerListEvent += ServerConnection_LobbyPlayerListEvent;
            ServerConnection.InvitationAnsweredEvent += ServerConnection_InvitationAnsweredEvent;
            ServerConnection.ReconnectedToServerEvent += ServerConnection_ReconnectedToServerEvent;

            // Clears the game type left over from an earlier game before lobby replies start
            // arriving.
            Persistence.GameType = GameType.None;
            _lobbyStartAnalyticsSent = false;

            // Resetting the counters makes lobby-start analytics wait for fresh replies to this
            // lobby entry.
            _countPlayer = -1;
            _countOpenGames = -1;
            _countOngoingGames = -1;

            ServerConnection.EnterLobbyRequest();

            StartAskServerAsync();
        }

        /// <summary>
        /// Records the local player as the first to accept. Setting WaitingGame lets
        /// ServerConnection_GameStatusReportAllEvent open the game once the server reports it as in
        /// progress.
        /// </summary>
        public void CreateInvitationGame(GameConfiguration gameConf, List<int> DoWIds)
        {
            ServerConnection.CreateInvitationGame(gameConf, DoWIds);

            Persistence.InvitationAcceptedByPlayers = new List<int>();
            Persistence.InvitationAcceptedByPlayers.Add(Persistence.ConnectedPlayer.w_w_w_id);
            _lobbyState = LobbyState.WaitingGame;
        }

        public void CreateOnlineGame(GameConfiguration gameConf, string password)
        {
            ServerConnection.CreateOnlineGame(gameConf, password);
        }

        /// <summary>
        /// Does nothing without a connected player. Details and game type are stored before the
        /// request is sent, so the handlers that run on the server's reply find them already set.
        /// </summary>
        public void JoinGame(IGameDetails gameDetails, string password = "")
        {
            if (Persistence.ConnectedPlayer == null)
            {
                return;
            }

            StopAskServerAsync();

            Persistence.CurrentGameDetails = gameDetails;
            Persistence.GameType = GameType.LobbyJoin;

            ServerConnection.LobbyJoinGameRequest(gameDetails.game_id, password);
        }

        /// <summary>
        /// Loads the game scene immediately after sending the resume request. It does not wait for
        /// a reply.
        /// </summary>
        public void ResumeSyncGame(IGameDetails gameDetails)
        {
            StopAskServerAsync();

            Persistence.CurrentGameDetails = gameDetails;
            Persistence.GameType = GameType.LobbyJoin;
            ServerConnection.ResumeSyncGameRequest(gameDetails.game_id);

            ShowGameView(true);
        }

        public void WhatsNewPussycat()
        {
            ServerConnection.WhatsNewPussycat();
        }

        /// <summary>
        /// Uses Persistence.CurrentGameDetails and InvitationAcceptedByPlayers, which
        /// ServerConnection_GameCreatedEvent set when the invitation arrived. Moving to WaitingGame
        /// lets the game open automatically once it starts.
        /// </summary>
        public void AcceptInvitation()
        {
            if(Persistence.ConnectedPlayer == null)
            { return; }

            ServerConnection.AcceptInvitation(Persistence.CurrentGameDetails.game_id);

            Persistence.InvitationAcceptedByPlayers.Add(Persistence.ConnectedPlayer.w_w_w_id);
            _lobbyState = LobbyState.WaitingGame;
        }

        /// <summary>
        /// Clears the stored invitation so the lobby returns to its idle state.
        /// </summary>
        public void DeclineInvitation()
        {
            if (Persistence.ConnectedPlayer == null)
            { return; }

            ServerConnection.DeclineInvitation(Persistence.CurrentGameDetails.game_id);

            Persistence.CurrentGameDetails = null;
            Persistence.InvitationAcceptedByPlayers = new List<int>();
            Persistence.GameType = GameType.None;
        }

        /// <summary>
        /// Sends a leave request only when a game is stored, but always resets the local state.
        /// StartAskServerAsync does nothing if polling is already running.
        /// </summary>
        public void LeaveCurrentWaitingGame()
        {
            Debug.Log("LeaveCurrentWaitingGame - Set CurrentGameDetails to NULL");
            if (Persistence.CurrentGameDetails != null)
            {
                ServerConnection.LobbyLeaveGameRequest(Persistence.CurrentGameDetails.game_id);
            }

            Persistence.CurrentGameDetails = null;
            Persistence.InvitationAcceptedByPlayers = new List<int>();
            Persistence.GameType = GameType.None;
            _lobbyState = LobbyState.None;

            StartAskServerAsync();
        }

        public void ExitLobby()
        {
            if (ServerConnection.IsConnected)
            {
                StopAskServerAsync();
                ServerConnection.ExitLobbyRequest();
            }
        }

        /// <summary>
        /// Keeps at most one polling coroutine. The handle is cleared by StopAskServerAsync or by
        /// the coroutine itself when its loop ends.
        /// </summary>
        public void StartAskServerAsync()
        {
            if (_askServerAsyncCoroutine == null)
            {
                _askServerAsyncCoroutine = CoroutineManager.StartCoroutine(AskServerAsync());
            }
        }

        public void StopAskServerAsync()
        {
            if (_askServerAsyncCoroutine != null)
            {
                CoroutineManager.StopCouroutine(_askServerAsyncCoroutine);
                _askServerAsyncCoroutine = null;
            }
        }

        /// <summary>
        /// Analytics are sent before the state changes, so they still see whether a game was
        /// starting. Setting ExitLobby makes a running poll loop stop at its next check.
        /// </summary>
        public void Dispose()
        {
            AnalyticsExitLobby(_lobbyState == LobbyState.StartingGame);

            _lobbyState = LobbyState.ExitLobby;
            if(ServerConnection.IsConnected)
            {
                ServerConnection.ExitLobbyRequest();
            }

            ServerConnection.GameStatusReportAllEvent -= ServerConnection_GameStatusReportAllEvent;
            ServerConnection.GameCreatedEvent -= ServerConnection_GameCreatedEvent;
            ServerConnection.LobbyGameListEvent -= ServerConnection_LobbyGameListEvent;
            ServerConnection.LobbyGameCreatedEvent -= ServerConnection_LobbyGameCreatedEvent;
            ServerConnection.LobbyNewPlayerEvent -= ServerConnection_LobbyNewPlayerEvent;
            ServerConnection.LobbyPlayerLeftGameEvent -= ServerConnection_LobbyPlayerLeftGameEvent;
            ServerConnection.LobbyJoinDeniedEvent -= ServerConnection_LobbyJoinDeniedEvent;
            ServerConnection.LobbyPlayerListEvent -= ServerConnection_LobbyPlayerListEvent;
            ServerConnection.InvitationAnsweredEvent -= ServerConnection_InvitationAnsweredEvent;
            ServerConnection.ReconnectedToServerEvent -= ServerConnection_ReconnectedToServerEvent;
        }

        /// <summary>
        /// StartingGame is set before the scene loads so that Dispose reports the lobby exit as a
        /// game start.
        /// </summary>
        private void ShowGameView(bool resume)
        {
            _lobbyState = LobbyState.StartingGame;
            LoadingView.Instance.LoadScreen(GameView.SceneName);
        }

        /// <summary>
        /// Polls while the lobby is not exiting and the connection state is LoginIn. Once either
        /// condition fails, the coroutine clears its own handle so polling can be started again.
        /// </summary>
        private System.Collections.IEnumerator AskServerAsync()
        {
            while(_lobbyState != LobbyState.ExitLobby && ServerConnection.ConnectionState == ConnectionState.LoginIn)
            {
                WhatsNewPussycat();
                yield return new WaitForSeconds(5f);
            }
            _askServerAsyncCoroutine = null;
        }

        /// <summary>
        /// If invited_by matches a player id in the new game, the game is an invitation: the
        /// inviter counts as accepted and, unless the inviter is the local player, an
        /// InvitationArrived event is queued. If no player matches, the game view opens directly.
        /// </summary>
        private void ServerConnection_GameCreatedEvent(GameCreatedRequest gameCreatedRequest)
        {
            Persistence.CurrentGameDetails = gameCreatedRequest.details;
            Persistence.InvitationAcceptedByPlayers = new List<int>();
            Persistence.GameType = GameType.LobbyJoin;

            Player invitedbyPlayer = gameCreatedRequest.details.players.Find(p => p.id == gameCreatedRequest.invited_by);
            if (invitedbyPlayer != null)
            {
                Persistence.InvitationAcceptedByPlayers.Add(invitedbyPlayer.w_w_w_id);
                // When the inviter's w_w_w_id is the local player's, this client created the game,
                // so no invitation is announced.
                if (invitedbyPlayer.w_w_w_id != Persistence.ConnectedPlayer.w_w_w_id &&
                    InvitationArrivedEvent != null)
                {
					EventManager.Instance.QueueEvent(InvitationArrivedEvent, invitedbyPlayer, gameCreatedRequest.details.players);
                }
            }
            else
            {
                ShowGameView(false);
            }
        }

        private void ServerConnection_LobbyGameCreatedEvent(LobbyGameCreatedRequest lobbyGameCreatedRequest)
        {
            Persistence.CurrentGameDetails = lobbyGameCreatedRequest.game;
            Persistence.InvitationAcceptedByPlayers = new List<int>();
            Persistence.GameType = GameType.LobbyJoin;
        }

        /// <summary>
        /// Forwards the full list first, then derives the pending invitations, the ongoing-game
        /// count and the auto-join case from it.
        /// </summary>
        private void ServerConnection_GameStatusReportAllEvent(List<StatusReport> statusReports)
        {
            if(LobbyResumeGameListEvent != null)
            {
                EventManager.Instance.QueueEvent(LobbyResumeGameListEvent, statusReports);
            }

            // A WAITING_INVITATION game counts as pending when its confirmations have no entry for
            // the local player's in-game id, which is looked up by w_w_w_id. For example, if
            // players contains {id 3, w_w_w_id 42} and the local w_w_w_id is 42, the game is kept
            // only if no confirmation has player_id 3.
            List<StatusReport> gameWaitingInvitation = statusReports.FindAll(sr => sr.status == GameStatus.WAITING_INVITATION
                && !sr.invitation.confirmation.Exists(d => d.player_id == sr.players.Find(p => p.w_w_w_id == Persistence.ConnectedPlayer.w_w_w_id).id));
            if (gameWaitingInvitation.Count > 0 &&
                LobbyInvitationListEvent != null)
            {
                EventManager.Instance.QueueEvent(LobbyInvitationListEvent, gameWaitingInvitation);
            }

            // The ongoing-game count is one of the three values that lobby-start analytics wait
            // for.
            List<StatusReport> gameOngoing = statusReports.FindAll(sr => sr.status == GameStatus.IN_PROGRESS);
            _countOngoingGames = gameOngoing.Count;
            TryAnalyticsEnterLobby();

            // Auto join game
            List<StatusReport> gameWaitingForStart = statusReports.FindAll(sr => sr.status == GameStatus.IN_PROGRESS && Persistence.CurrentGameDetails != null && Persistence.CurrentGameDetails.game_id == sr.game_id);
            // Opens the game only while this client is in WaitingGame and the stored game shows up
            // as IN_PROGRESS.
            if (gameWaitingForStart.Count > 0
                && _lobbyState == LobbyState.WaitingGame)
            {
                ShowGameView(false);
            }
        }

        /// <summary>
        /// Forwards the open-game list and records its size for analytics.
        /// </summary>
        private void ServerConnection_LobbyGameListEvent(GameList gameList)
        {
            if (LobbyOpenGameListEvent != null)
            {
                EventManager.Instance.QueueEvent(LobbyOpenGameListEvent, gameList);
            }

            _countOpenGames = gameList.games.Count;
            TryAnalyticsEnterLobby();
        }

        private void ServerConnection_LobbyJoinDeniedEvent(LobbyJoinDeniedRequest lobbyJoinDeniedRequest)
        {
            if (LobbyJoinDeniedEvent != null)
            {
                EventManager.Instance.QueueEvent(LobbyJoinDeniedEvent, lobbyJoinDeniedRequest);
            }
        }

        /// <summary>
        /// Answers for any game other than the stored one are ignored. On an accept, the client
        /// asks the server for news on that game and adds the invitee to the accepted list. A
        /// reject only queues the rejection event.
        /// </summary>
        private void ServerConnection_InvitationAnsweredEvent(InvitationAnsweredRequest invitationAnsweredRequest)
        {
            if (Persistence.CurrentGameDetails != null && invitationAnsweredRequest.game_id == Persistence.CurrentGameDetails.game_id)
            {
                if (invitationAnsweredRequest.accept)
                {
                    ServerConnection.WhatsNewPussycat(Persistence.CurrentGameDetails.game_id);

                    Persistence.InvitationAcceptedByPlayers.Add(invitationAnsweredRequest.invitee.w_w_w_id);
                    if (InvitationAcceptedEvent != null)
                    {
						EventManager.Instance.QueueEvent(InvitationAcceptedEvent, invitationAnsweredRequest.invitee);
                    }
                }
                else if (InvitationRejectedEvent != null)
                {
					EventManager.Instance.QueueEvent(InvitationRejectedEvent, invitationAnsweredRequest.invitee);
                }
            }
        }

        /// <summary>
        /// The local player's own join is not announced back to it.
        /// </summary>
        private void ServerConnection_LobbyNewPlayerEvent(LobbyNewPlayerRequest lobbyNewPlayerRequest)
        {
            if (LobbyNewPlayerEvent != null && lobbyNewPlayerRequest.joining_player != Persistence.ConnectedPlayer.w_w_w_id)
            {
				EventManager.Instance.QueueEvent(LobbyNewPlayerEvent, lobbyNewPlayerRequest);
            }
        }

        private void ServerConnection_LobbyPlayerLeftGameEvent(LobbyPlayerLeftGameRequest lobbyPlayerLeftGameRequest)
        {
            if (LobbyPlayerLeftGameEvent != null)
            {
                bool playerLeftCurrentGame = Persistence.CurrentGameDetails != null && lobbyPlayerLeftGameRequest.game.game_id == Persistence.CurrentGameDetails.game_id;
				EventManager.Instance.QueueEvent(LobbyPlayerLeftGameEvent, lobbyPlayerLeftGameRequest.game.game_id, lobbyPlayerLeftGameRequest.leaving_player, playerLeftCurrentGame);
            }
        }

        /// <summary>
        /// Reconnection is handled by a coroutine so that the requests can be spaced out.
        /// </summary>
        private void ServerConnection_ReconnectedToServerEvent()
        {
            SyroMex.Debug(_debugModuleName, "ServerConnection_ReconnectedToServerEvent");

            CoroutineManager.StartCoroutine(ReconnectedAsync());
        }

        /// <summary>
        /// Sends the lobby re-entry requests one at a time, with half-second gaps: lobby entry,
        /// WhatsNewPussycat, buddy list, then ignore list.
        /// </summary>
        private System.Collections.IEnumerator ReconnectedAsync()
        {
            ServerConnection.EnterLobbyRequest();
            yield return new WaitForSeconds(0.5f);
            ServerConnection.WhatsNewPussycat();
            yield return new WaitForSeconds(0.5f);
            ServerConnection.AsyncBuddyListRequest();
            yield return new WaitForSeconds(0.5f);
            ServerConnection.AsyncIgnoreListRequest();
        }

        /// <summary>
        /// The number of players in the lobby is the third value lobby-start analytics wait for.
        /// </summary>
        private void ServerConnection_LobbyPlayerListEvent(List<SmallPlayer> playerList)
        {
            _countPlayer = playerList.Count;
            TryAnalyticsEnterLobby();
        }

        /// <summary>
        /// Sends LobbyStart once, after all three counters have arrived in any order. For example,
        /// if the player list gives 10, the game list 4 and the status reports 2 ongoing, it fires
        /// on the last of the three with 10, 10, 4, 2.
        /// </summary>
        private void TryAnalyticsEnterLobby()
        {
            if (!_lobbyStartAnalyticsSent && _countPlayer != -1 && _countOpenGames != -1 && _countOngoingGames != -1)
            {
                AnalyticsManager.Instance.LobbyStart(_countPlayer, _countPlayer, _countOpenGames, _countOngoingGames);
                _lobbyStartAnalyticsSent = true;
            }
        }

        /// <summary>
        /// Sent only when all three counts are known, and not tied to whether LobbyStart was sent.
        /// </summary>
        private void AnalyticsExitLobby(bool isGameStarting)
        {
            if (_countPlayer != -1 && _countOpenGames != -1 && _countOngoingGames != -1)
            {
                AnalyticsManager.Instance.LobbyStop(_countPlayer, _countPlayer, _countOpenGames, _countOngoingGames, isGameStarting);
            }
        }
	}
}
