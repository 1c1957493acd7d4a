/*
 * Connects one online game's logic (the owner) to the server connection. Init subscribes to seven
 * server events and tells the connection the game logic is ready; Dispose undoes both, and
 * repeating either call does nothing. Each handler ignores messages whose game id is not the
 * current game's. The first status report that carries a state starts the game. Later reports
 * refresh the status, catch up after a reconnection, settle the game over or hand over the seats
 * of players who left. GetPlayerSeats rebuilds the seats from each report's players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zenmerix;
using com.zenmerix.async;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Logic.Engine;
using RentaBex.WelviNor.Plugin.Manager.Persistence;
using RentaBex.WelviNor.Plugin.Network;

namespace RentaBex.WelviNor.Plugin.Logic.Gameplay
{
    /// <summary>
    /// The bridge between the game server and the logic of an online game (the game in
    /// Persistence.CurrentGameDetails): it turns the server's messages about that game into calls of its owner,
    /// and sends the owner's game state to the server.
    /// </summary>
    public class DistantGameplayComponent<TGameState, TGameEngine, TMessage> : IDisposable
        where TGameState : GameStateBase
        where TGameEngine : IGameEngine
        where TMessage : IMessage
    {
        private readonly ServerConnection _serverConnection;

        private readonly IPersistence<TGameState> _persistence;

        private readonly IDistantGameplayLogic<TGameState, TGameEngine, TMessage> _owner;

        /// <summary>
        /// Guards Init and Dispose so the handlers are never attached twice; a C# event would call
        /// a handler once for each time it was attached.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Set by the first report that carries a state and never cleared; until then client data
        /// is ignored and reports only refresh the status.
        /// </summary>
        private bool _isGameStarted;

        /// <summary>
        /// Set by the reconnection event and cleared by the next status report once the game has
        /// started, so only that one report can trigger a catch-up.
        /// </summary>
        private bool _isReconnected;

        /// <summary>
        /// Makes the game-over branch run once, even when the server repeats the OVER report.
        /// </summary>
        private bool _isGameOver;

        public DistantGameplayComponent(ServerConnection serverConnection, IPersistence<TGameState> persistence,
            IDistantGameplayLogic<TGameState, TGameEngine, TMessage> owner)
        {
            _serverConnection = serverConnection;
            _persistence = persistence;
            _owner = owner;
        }

        private long GameId
        {
            // Zero when no game details are stored.
            get { return _persistence.CurrentGameDetails != null ? _persistence.CurrentGameDetails.game_id : 0; }
        }

        public void Init()
        {
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;

            _serverConnection.GameStatusReportEvent += ServerConnection_GameStatusReportEvent;
            _serverConnection.ClientDataEvent += ServerConnection_ClientDataEvent;
            _serverConnection.PlayerPresenceUpdateEvent += ServerConnection_PlayerPresenceUpdateEvent;
            _serverConnection.PlayerJoinedEvent += ServerConnection_PlayerJoinedEvent;
            _serverConnection.PlayerTimeoutEvent += ServerConnection_PlayerTimeoutEvent;
            _serverConnection.GameAbortedEvent += ServerConnection_GameAbortedEvent;
            _serverConnection.ReconnectedToServerEvent += ServerConnection_ReconnectedToServerEvent;

            // The handlers are attached before the connection is told the logic is ready.
            _serverConnection.SetGameLogicInitialized(true);
        }

        /// <summary>Stores the owner's current game state on the server (after each local action).</summary>
        public void CommitAction()
        {
            if (_owner.GameState != null)
            {
                // Sends the whole current state, not just the last action; does nothing while the
                // owner has no state.
                _serverConnection.CommitActionRequest(GameId, _owner.GameState);
            }
        }

        public void SendGameOutcomeConfirmation()
        {
            if (_persistence.ConnectedPlayer != null)
            {
                // Nothing is sent when no player is connected.
                _serverConnection.GameOutcomeConfirmationRequest(GameId, _persistence.ConnectedPlayer.id);
            }
        }

        public void LeaveGame()
        {
            // The handlers stay attached; Dispose is still needed to detach them.
            _serverConnection.LeaveSyncGameRequest(GameId);
            _serverConnection.SetGameLogicInitialized(false);
        }

        public void Dispose()
        {
            // Dispose without a prior Init does nothing, and it does not call
            // SetGameLogicInitialized(false) either.
            if (!_isInitialized)
            {
                return;
            }
            _isInitialized = false;

            _serverConnection.GameStatusReportEvent -= ServerConnection_GameStatusReportEvent;
            _serverConnection.ClientDataEvent -= ServerConnection_ClientDataEvent;
            _serverConnection.PlayerPresenceUpdateEvent -= ServerConnection_PlayerPresenceUpdateEvent;
            _serverConnection.PlayerJoinedEvent -= ServerConnection_PlayerJoinedEvent;
            _serverConnection.PlayerTimeoutEvent -= ServerConnection_PlayerTimeoutEvent;
            _serverConnection.GameAbortedEvent -= ServerConnection_GameAbortedEvent;
            _serverConnection.ReconnectedToServerEvent -= ServerConnection_ReconnectedToServerEvent;

            _serverConnection.SetGameLogicInitialized(false);
        }

        private void ServerConnection_GameStatusReportEvent(StatusReport statusReport)
        {
            // Null reports and reports for another game are dropped before anything is stored.
            if (statusReport == null || statusReport.game_id != GameId)
            {
                return;
            }
            // The report becomes the current game details; GameId keeps the same value because the
            // ids match.
            _persistence.CurrentGameDetails = statusReport;

            // A report without configuration gives no state, so the seat rebuild and every
            // state-based branch below are skipped.
            TGameState gameState = statusReport.configuration != null
                ? _serverConnection.DeseralizeData<TGameState>(statusReport.configuration.data)
                : null;
            if (gameState != null)
            {
                // Seats rebuilt from the report's players replace the seats that were deserialized
                // with the state. When the report lists no players, the deserialized seats are
                // kept.
                gameState.PlayerSeats = GetPlayerSeats(statusReport, gameState.PlayerSeats);
            }

            if (!_isGameStarted)
            {
                if (gameState == null)
                {
                    // Before the start, a report without a state only updates the status; the game
                    // waits for a report that has one.
                    _owner.RefreshGameStatus(statusReport);
                    return;
                }

                // The first report of the game gives its state: the game starts where the server has it.
                _isGameStarted = true;
                // The state is set before GameStart so the owner starts from the server's state.
                // The next player is announced only when the list is not empty, and the status is
                // refreshed last.
                _owner.GameState = gameState;
                _owner.GameStart();
                if (gameState.NextPlayers.Count > 0)
                {
                    _owner.UpdateNextPlayer(gameState.NextPlayers, false);
                }
                _owner.RefreshGameStatus(statusReport);
                return;
            }

            _owner.RefreshGameStatus(statusReport);

            // The first report after a reconnection has the actions that this device missed: catch up. In play, the
            // others' commits come before their messages: these bring the actions.
            bool isReconnected = _isReconnected;
            // The flag is cleared even when no catch-up happens. Example: the owner has 12 events
            // and the first report after a reconnection has 15, so the state is replaced with
            // true. If that report had 12, nothing is replaced and the next report cannot catch
            // up.
            _isReconnected = false;
            if (isReconnected && gameState != null && _owner.GameState != null && gameState.Events.Count > _owner.GameState.Events.Count)
            {
                _owner.ReplaceGameState(gameState, true);
            }
            // The game over reported (to each device, the one that ended it included, after a catch-up too): the state that ends it, then its outcome.
            if (statusReport.status == GameStatus.OVER && !_isGameOver && gameState != null && _owner.GameState != null)
            {
                _isGameOver = true;
                // The server's state replaces the local one only when it holds more events. The
                // next player is announced in either case.
                if (gameState.Events.Count > _owner.GameState.Events.Count)
                {
                    _owner.ReplaceGameState(gameState, false);
                }
                _owner.UpdateNextPlayer(gameState.NextPlayers, false);
            }
            // A player out of the game: its seat changes hands. When the seat to play is this device's robot now, it plays here.
            else if (gameState != null && _owner.GameState != null
                && gameState.PlayerSeats.Exists(ps => _owner.GameState.PlayerSeats.Find(known => known.LocalId == ps.LocalId)?.GetType() != ps.GetType()))
            {
                // Only the seats are swapped in; the owner's events stay as they are unless a
                // robot on this device is next.
                _owner.GameState.PlayerSeats = gameState.PlayerSeats;
                if (statusReport.status == GameStatus.IN_PROGRESS && gameState.NextPlayers.Count > 0
                    && gameState.PlayerSeats.Find(ps => ps.LocalId == gameState.NextPlayers[0]) is RobotPlayerSeat)
                {
                    // When a robot on this device is next, the full server state is taken and the
                    // next player is announced with true, unlike every other UpdateNextPlayer call
                    // here.
                    _owner.ReplaceGameState(gameState, false);
                    _owner.UpdateNextPlayer(gameState.NextPlayers, true);
                }
            }
        }

        private void ServerConnection_ReconnectedToServerEvent()
        {
            // Only marks the reconnection; the catch-up waits for the next status report.
            _isReconnected = true;
        }

        private void ServerConnection_ClientDataEvent(ClientDataRequest clientDataRequest)
        {
            // Before the first report there is no game here to show a message on; the state that report brings holds its action.
            if (clientDataRequest.game_id != GameId || !_isGameStarted)
            {
                return;
            }
            // Data that does not deserialize to a message is dropped without calling the owner.
            TMessage message = _serverConnection.DeseralizeData<TMessage>(clientDataRequest.data);
            if (message != null)
            {
                _owner.MessageReceived(message);
            }
        }

        private void ServerConnection_PlayerPresenceUpdateEvent(PlayerPresenceUpdateRequest playerPresenceUpdateRequest)
        {
            if (playerPresenceUpdateRequest.game_id != GameId || _owner.GameState == null)
            {
                return;
            }
            List<IPlayerSeat> playersReconnected = new List<IPlayerSeat>();
            List<IPlayerSeat> playersDisconnected = new List<IPlayerSeat>();
            // Only distant seats are touched. A seat id in both lists counts as online, because
            // that list is checked first; seats in neither list keep their flag and are not
            // reported. The owner is called even when both lists are empty.
            foreach (DistantPlayerSeat seat in _owner.GameState.PlayerSeats.OfType<DistantPlayerSeat>())
            {
                if (playerPresenceUpdateRequest.online_players.Contains(seat.LocalId))
                {
                    seat.Online = true;
                    playersReconnected.Add(seat);
                }
                else if (playerPresenceUpdateRequest.offline_players.Contains(seat.LocalId))
                {
                    seat.Online = false;
                    playersDisconnected.Add(seat);
                }
            }
            _owner.PlayerPresenceUpdated(playersReconnected, playersDisconnected);
        }

        private void ServerConnection_PlayerJoinedEvent(PlayerJoinedRequest playerJoinedRequest)
        {
            if (playerJoinedRequest.game_id != GameId || playerJoinedRequest.player == null || _owner.GameState == null)
            {
                return;
            }
            // The joining player's id is matched against the seats' LocalId. A match on a local or
            // robot seat is ignored.
            DistantPlayerSeat seat = _owner.GameState.PlayerSeats.Find(ps => ps.LocalId == playerJoinedRequest.player.id) as DistantPlayerSeat;
            if (seat != null)
            {
                // The seat object is updated in place, so the owner's state sees the new player,
                // name and presence without being replaced.
                seat.DoWPlayer = playerJoinedRequest.player;
                seat.Name = playerJoinedRequest.player.name;
                seat.Online = true;
                _owner.PlayerJoinGame(seat);
            }
        }

        private void ServerConnection_PlayerTimeoutEvent(PlayerTimeoutRequest playerTimeoutRequest)
        {
            if (playerTimeoutRequest.game_id != GameId || _owner.GameState == null)
            {
                return;
            }
            IPlayerSeat seat = _owner.GameState.PlayerSeats.Find(ps => ps.LocalId == playerTimeoutRequest.player_id);
            if (seat == null)
            {
                return;
            }
            // Robot and distant seats both count as another player quitting.
            if (seat is LocalPlayerSeat)
            {
                _owner.LocalPlayerQuitGame(seat, playerTimeoutRequest.status);
            }
            else
            {
                _owner.OtherPlayerQuitGame(seat, playerTimeoutRequest.status);
            }
        }

        private void ServerConnection_GameAbortedEvent(GameAbortedRequest gameAbortedRequest)
        {
            if (gameAbortedRequest.game_id == GameId)
            {
                // The abort is passed on as it is; no flags are reset here.
                _owner.GameAborted(gameAbortedRequest);
            }
        }

        /// <summary>
        /// The seats of the game's players, by seat number (Player.id): the connected player's is local, the others'
        /// are distant. A player out of the game (is_bot) is played by the computer on the device of the first player
        /// still in: a robot seat there, a distant one elsewhere. Seats already known keep their presence.
        /// </summary>
        private List<IPlayerSeat> GetPlayerSeats(StatusReport statusReport, List<IPlayerSeat> savedSeats)
        {
            if (statusReport.players == null || statusReport.players.Count == 0)
            {
                // Without players in the report, the given seats are returned unchanged.
                return savedSeats;
            }
            // The owner's current seats supply the presence of distant seats. Before the game has
            // a state there are none, and every distant seat starts offline.
            List<IPlayerSeat> knownSeats = _owner.GameState != null ? _owner.GameState.PlayerSeats : new List<IPlayerSeat>();
            List<IPlayerSeat> seats = new List<IPlayerSeat>();
            // The human with the lowest id gets the robots. Example: ids 1 (bot), 2 (this device)
            // and 3: seat 1 is a robot here and a distant seat on player 3's device. When every
            // player is_bot, firstStillIn is null and no robot seats are made.
            Player firstStillIn = statusReport.players.OrderBy(p => p.id).FirstOrDefault(p => !p.is_bot);
            foreach (Player player in statusReport.players.OrderBy(p => p.id))
            {
                IPlayerSeat seat;
                // Players are matched by w_w_w_id, not by seat id. This test comes first, so the
                // connected player's seat is local even when it is flagged is_bot.
                if (_persistence.ConnectedPlayer != null && player.w_w_w_id == _persistence.ConnectedPlayer.w_w_w_id)
                {
                    seat = new LocalPlayerSeat(player.id, player.name);
                }
                else if (player.is_bot && firstStillIn != null && _persistence.ConnectedPlayer != null && firstStillIn.w_w_w_id == _persistence.ConnectedPlayer.w_w_w_id)
                {
                    seat = new RobotPlayerSeat(player.id, player.name);
                }
                else
                {
                    DistantPlayerSeat knownSeat = knownSeats.Find(ps => ps.LocalId == player.id) as DistantPlayerSeat;
                    // A new seat is built each time; only Online is copied from a known distant
                    // seat with the same id, else it is false.
                    seat = new DistantPlayerSeat { LocalId = player.id, Name = player.name, Online = knownSeat != null && knownSeat.Online };
                }
                // Every kind of seat gets the report's player object.
                seat.DoWPlayer = player;
                seats.Add(seat);
            }
            // The seats come back in ascending id order.
            return seats;
        }
    }
}
