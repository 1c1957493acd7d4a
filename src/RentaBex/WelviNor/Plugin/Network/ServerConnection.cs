/*
 * Sends the client's requests to the game server and turns what the server sends back into events.
 * Request methods build a com.zenmerix.async message and pass it to Send, which hands it to the
 * plugged-in transport or drops it with a warning. The transport calls Receive from its own
 * thread, and Receive queues each dispatch through the EventManager, so handlers and the state
 * changes in SignedIn and ConnectionLost run on the main thread. ConnectionState goes from
 * Disconnected to Connected when a transport is plugged in, then to LoginIn on the server's
 * AsyncConnectedRequest, and moves between LoginIn and GameLogicInitialized through
 * SetGameLogicInitialized; unplugging or losing the link returns it to Disconnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.zenmerix.async;
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.WelviNor.Plugin.Domain.Message;
using UnityEngine;

namespace RentaBex.WelviNor.Plugin.Network
{
    /// <summary>
    /// The client of the game server. Each request is a com.zenmerix.async message object handed to Send, which
    /// passes it to the plugged-in Transport; each message coming back from the transport goes to Receive, which
    /// raises the matching event on the main thread (through the EventManager). No transport: not connected, and
    /// requests are dropped.
    /// </summary>
    public class ServerConnection
    {
        /// <summary>
        /// The plugged-in link; null means disconnected. The Transport setter and ConnectionLost
        /// unsubscribe Receive and dispose the old link before dropping it.
        /// </summary>
        private IServerTransport _transport;

        /// <summary>
        /// Set by the first sign-in and never cleared, so every later AsyncConnectedRequest counts
        /// as a reconnection.
        /// </summary>
        private bool _wasSignedIn;

        /// <summary>
        /// SignedIn compares states with &lt;, so it relies on the enum order Disconnected,
        /// Connected, LoginIn, GameLogicInitialized.
        /// </summary>
        public ConnectionState ConnectionState { get; private set; } = ConnectionState.Disconnected;

        public bool IsConnected
        {
            // True in Connected, LoginIn and GameLogicInitialized: a plugged-in transport counts
            // as connected even before sign-in.
            get { return ConnectionState != ConnectionState.Disconnected; }
        }

        /// <summary>The link to the server. Plugging one in connects; unplugging it disconnects.</summary>
        public IServerTransport Transport
        {
            get { return _transport; }
            set
            {
                // Setting the same transport again returns early, which keeps Receive from being
                // subscribed twice.
                if (_transport == value)
                {
                    return;
                }
                // The old link is unsubscribed before it is disposed; disposing a
                // TcpServerTransport also marks it closed, so its read thread does not report a
                // DisconnectRequest for this unplug.
                if (_transport != null)
                {
                    _transport.MessageReceived -= Receive;
                    (_transport as IDisposable)?.Dispose();
                }
                _transport = value;
                if (_transport != null)
                {
                    _transport.MessageReceived += Receive;
                    // Plugging in a transport sets Connected even if the previous link was signed
                    // in, so the new link has to sign in again to reach LoginIn.
                    ConnectionState = ConnectionState.Connected;
                }
                else if (ConnectionState != ConnectionState.Disconnected)
                {
                    // Reached only when a transport is unplugged from a connected state; the event
                    // passes true because the client closed the link, unlike ConnectionLost, which
                    // passes false. Setting null while already Disconnected raises nothing.
                    ConnectionState = ConnectionState.Disconnected;
                    RaiseOnMainThread(() => DisconnectedFromServerEvent?.Invoke(true));
                }
            }
        }

        /// <summary>Where Connect finds the game server ("host:port"): TcpServerTransport.AddressVariable, else this machine.</summary>
        public string ServerAddress { get; set; } = TcpServerTransport.ConfiguredAddress;

        /// <summary>Unless a transport is plugged in, connects to the server at ServerAddress and plugs the link in (on the main thread) once it answers.</summary>
        public void Connect()
        {
            // Only a plugged-in transport makes Connect a no-op; a Connect still waiting for its
            // answer does not, so two quick calls can both open a link.
            if (_transport != null)
            {
                return;
            }
            // Read on the calling thread, since the continuation below runs on a pool thread.
            EventManager events = EventManager.Instance;
            TcpServerTransport.ConnectAsync(ServerAddress).ContinueWith(connecting =>
            {
                // Null when no server answered (TcpServerTransport logs the refusal once per
                // address); then nothing is plugged in and no retry is made here.
                TcpServerTransport transport = connecting.Result;
                if (transport != null)
                {
                    // The transport is plugged in on the main thread, where the Transport setter
                    // and ConnectionLost also run.
                    events.QueueEvent(() =>
                    {
                        // Checked again because another transport may have been plugged in
                        // meanwhile, e.g. by a second Connect; the extra link is disposed instead
                        // of replacing the first.
                        if (_transport == null)
                            Transport = transport;
                        else
                            transport.Dispose();
                    });
                }
            });
        }

        #region Events

        /// <summary>
        /// Raised after SignedIn has moved the state to LoginIn, so handlers already see the
        /// signed-in state.
        /// </summary>
        public event Action<AsyncConnectedRequest> AsyncConnectedEvent;
        public event Action<AsyncConnectionErrorRequest> AsyncConnectionErrorEvent;
        /// <summary>The connection was lost; true when the client closed it itself.</summary>
        public event Action<bool> DisconnectedFromServerEvent;
        /// <summary>The player is signed in again after the connection was lost.</summary>
        public event Action ReconnectedToServerEvent;

        /// <summary>
        /// Raised with the whole list first, then GameStatusReportEvent fires for each report in
        /// list order, all in the same queued call.
        /// </summary>
        public event Action<List<StatusReport>> GameStatusReportAllEvent;
        /// <summary>Each status report of GameStatusReportAllEvent, one at a time (the game being played listens to its own).</summary>
        public event Action<StatusReport> GameStatusReportEvent;
        public event Action<GameCreatedRequest> GameCreatedEvent;
        public event Action<GameList> LobbyGameListEvent;
        public event Action<LobbyGameCreatedRequest> LobbyGameCreatedEvent;
        public event Action<LobbyNewPlayerRequest> LobbyNewPlayerEvent;
        public event Action<LobbyPlayerLeftGameRequest> LobbyPlayerLeftGameEvent;
        public event Action<LobbyJoinDeniedRequest> LobbyJoinDeniedEvent;
        /// <summary>
        /// Carries only the players list of the LobbyPlayerListRequest, not the request itself; the
        /// buddy and ignore list events below do the same.
        /// </summary>
        public event Action<List<SmallPlayer>> LobbyPlayerListEvent;
        public event Action<InvitationAnsweredRequest> InvitationAnsweredEvent;

        public event Action<ClientDataRequest> ClientDataEvent;
        public event Action<PlayerPresenceUpdateRequest> PlayerPresenceUpdateEvent;
        public event Action<PlayerJoinedRequest> PlayerJoinedEvent;
        public event Action<PlayerTimeoutRequest> PlayerTimeoutEvent;
        public event Action<GameAbortedRequest> GameAbortedEvent;
        public event Action<ClientChatRequest> ClientChatEvent;
        public event Action<List<com.zenmerix.Player>> AsyncBuddyListEvent;
        public event Action<List<com.zenmerix.Player>> AsyncIgnoreListEvent;

        #endregion

        #region Lobby requests

        public void EnterLobbyRequest()
        {
            Send(new EnterLobbyRequest());
        }

        public void ExitLobbyRequest()
        {
            Send(new ExitLobbyRequest());
        }

        public void CreateInvitationGame(GameConfiguration configuration, List<int> dowIds)
        {
            // A null invitee list is sent as an empty one.
            Send(new EngageGameWithFriendsRequest { configuration = configuration, invitees = dowIds ?? new List<int>() });
        }

        public void CreateOnlineGame(GameConfiguration configuration, string password)
        {
            // A null password is sent as an empty string, as in LobbyJoinGameRequest.
            Send(new LobbyCreateGameRequest { configuration = configuration, password = password ?? string.Empty });
        }

        public void LobbyJoinGameRequest(long gameId, string password)
        {
            Send(new LobbyJoinGameRequest { game_id = gameId, password = password ?? string.Empty });
        }

        public void LobbyLeaveGameRequest(long gameId)
        {
            Send(new LobbyLeaveGameRequest { game_id = gameId });
        }

        public void ResumeSyncGameRequest(long gameId)
        {
            Send(new ResumeSyncGameRequest { game_id = gameId });
        }

        /// <summary>Asks for the status of every game of the player.</summary>
        public void WhatsNewPussycat()
        {
            // Same message as the overload below, with game_id left at its default.
            Send(new WhatsNewPussycatRequest());
        }

        /// <summary>Asks for the status of one game.</summary>
        public void WhatsNewPussycat(long gameId)
        {
            Send(new WhatsNewPussycatRequest { game_id = gameId });
        }

        /// <summary>
        /// Accepting and declining send the same message and differ only in the accept flag.
        /// </summary>
        public void AcceptInvitation(long gameId)
        {
            Send(new AnswerInvitationRequest { game_id = gameId, accept = true });
        }

        public void DeclineInvitation(long gameId)
        {
            Send(new AnswerInvitationRequest { game_id = gameId, accept = false });
        }

        public void AsyncBuddyListRequest()
        {
            Send(new AsyncBuddyListRequest());
        }

        public void AsyncIgnoreListRequest()
        {
            Send(new AsyncIgnoreListRequest());
        }

        public void AsyncBuddyManagementRequest(int dowId, bool add)
        {
            // The bool picks the ADD or REMOVE operation; the ignore-list method below follows the
            // same pattern.
            Send(new com.zenmerix.async.AsyncBuddyManagementRequest { dow_id = dowId, operation = add ? com.zenmerix.async.AsyncBuddyManagementRequest.Operation.ADD : com.zenmerix.async.AsyncBuddyManagementRequest.Operation.REMOVE });
        }

        public void AsyncIgnoreManagementRequest(int dowId, bool add)
        {
            Send(new com.zenmerix.async.AsyncIgnoreManagementRequest { dow_id = dowId, operation = add ? com.zenmerix.async.AsyncIgnoreManagementRequest.Operation.ADD : com.zenmerix.async.AsyncIgnoreManagementRequest.Operation.REMOVE });
        }

        public void ChatRequest(string text)
        {
            Send(new com.zenmerix.async.ChatRequest { text = text });
        }

        public void AsyncAuthRequest(string login, string password)
        {
            // Password sign-in; the token variant below sends the same message class with
            // access_token in place of password, leaving the other field unset.
            Send(new com.zenmerix.async.AsyncAuthRequest { login_name = login, password = password });
        }

        public void AsyncTokenAuthRequest(string loginName, string accessToken)
        {
            Send(new com.zenmerix.async.AsyncAuthRequest { login_name = loginName, access_token = accessToken });
        }

        #endregion

        #region Game requests

        public void SwitchedToGameRequest(long gameId)
        {
            Send(new SwitchedToGameRequest { game_id = gameId });
        }

        public void LeaveSyncGameRequest(long gameId)
        {
            Send(new LeaveSyncGameRequest { game_id = gameId });
        }

        public void CommitActionRequest<TGameState>(long gameId, TGameState gameState)
        {
            // The game state travels as bytes from SeralizeData; a null state sends null data.
            Send(new CommitActionRequest { game_id = gameId, data = SeralizeData(gameState) });
        }

        public void MultiCastDataRequest<TMessage>(long gameId, List<int> playerIds, TMessage message) where TMessage : IMessage
        {
            // A null player list is sent as an empty list.
            Send(new MulticastDataRequest { game_id = gameId, player_ids = playerIds ?? new List<int>(), data = SeralizeData(message) });
        }

        /// <summary>Ends the game: <paramref name="outcome"/> holds each seat with its score.</summary>
        public void GameOverRequest<TGameState>(long gameId, List<Tuple<int, int>> outcome, TGameState gameState, bool rated)
        {
            GameOverRequest request = new GameOverRequest { game_id = gameId, data = SeralizeData(gameState), rated = rated };
            // Each (seat, score) pair is split across the parallel player_ids and scores lists at
            // the same index: [(2, 10), (5, 7)] gives player_ids [2, 5] and scores [10, 7]. A null
            // outcome adds nothing to either list.
            foreach (Tuple<int, int> seatScore in outcome ?? new List<Tuple<int, int>>())
            {
                request.player_ids.Add(seatScore.Item1);
                request.scores.Add(seatScore.Item2);
            }
            Send(request);
        }

        public void GameOutcomeConfirmationRequest(long gameId, int playerId)
        {
            Send(new GameOutcomeConfirmationRequest { game_id = gameId, player_id = playerId });
        }

        public void GameAbortedConfirmationRequest(long gameId, int playerId)
        {
            Send(new GameAbortedConfirmationRequest { game_id = gameId, player_id = playerId });
        }

        public void GameForfeitRequest(long gameId)
        {
            Send(new GameForfeitRequest { game_id = gameId });
        }

        /// <summary>An online game's logic starts (true) or stops (false) listening to the server.</summary>
        public void SetGameLogicInitialized(bool initialized)
        {
            // Only the LoginIn and GameLogicInitialized pair moves; in Disconnected or Connected
            // the call changes nothing, so a game cannot be marked initialized before sign-in.
            if (initialized && ConnectionState == ConnectionState.LoginIn)
            {
                ConnectionState = ConnectionState.GameLogicInitialized;
            }
            else if (!initialized && ConnectionState == ConnectionState.GameLogicInitialized)
            {
                // Stopping returns to LoginIn, the plain signed-in state.
                ConnectionState = ConnectionState.LoginIn;
            }
        }

        #endregion

        #region Data

        // The game's data (game states, messages) goes through the game's protobuf model (SoldeLix),
        // the one local saves use.
        public byte[] SeralizeData<T>(T data)
        {
            // Null in gives null out, so a request can carry no data.
            if (data == null)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                // Each call makes its own SoldeLix model, so concurrent calls share no model.
                new SoldeLix().Serialize(stream, data);
                return stream.ToArray();
            }
        }

        public T DeseralizeData<T>(byte[] data)
        {
            // Both null and an empty array give default(T), which is null for reference types, and
            // no stream is read.
            if (data == null || data.Length == 0)
            {
                return default(T);
            }
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (T)new SoldeLix().Deserialize(stream, null, typeof(T));
            }
        }

        #endregion

        #region Transport

        private void Send(object request)
        {
            // Requests are not queued: without a transport the message is lost, only a warning is
            // logged, and the caller gets no error.
            if (_transport == null)
            {
                Debug.LogWarning("ServerConnection - not connected, " + request.GetType().Name + " dropped");
                return;
            }
            // Runs on the caller's thread; TcpServerTransport.Send writes the frame under a lock
            // on its stream and logs I/O failures instead of throwing.
            _transport.Send(request);
        }

        /// <summary>Dispatches a message from the server to the event that stands for it, on the main thread.</summary>
        private void Receive(object message)
        {
            // Called on the transport's thread (TcpServerTransport's read thread), so each case
            // only queues work; the pattern variable is captured by the lambda and read later on
            // the main thread.
            switch (message)
            {
                case AsyncConnectedRequest connected:
                    RaiseOnMainThread(() => SignedIn(connected));
                    break;
                // A DisconnectRequest is the transport's own report of a lost link and leads to
                // ConnectionLost.
                case DisconnectRequest _:
                    RaiseOnMainThread(ConnectionLost);
                    break;
                case AsyncConnectionErrorRequest connectionError:
                    RaiseOnMainThread(() => AsyncConnectionErrorEvent?.Invoke(connectionError));
                    break;
                case GameStatusReportRequest statusReports:
                    RaiseOnMainThread(() =>
                    {
                        GameStatusReportAllEvent?.Invoke(statusReports.reports);
                        statusReports.reports.ForEach(report => GameStatusReportEvent?.Invoke(report));
                    });
                    break;
                case GameCreatedRequest gameCreated:
                    RaiseOnMainThread(() => GameCreatedEvent?.Invoke(gameCreated));
                    break;
                case GameList gameList:
                    RaiseOnMainThread(() => LobbyGameListEvent?.Invoke(gameList));
                    break;
                case LobbyGameCreatedRequest lobbyGameCreated:
                    RaiseOnMainThread(() => LobbyGameCreatedEvent?.Invoke(lobbyGameCreated));
                    break;
                case LobbyNewPlayerRequest lobbyNewPlayer:
                    RaiseOnMainThread(() => LobbyNewPlayerEvent?.Invoke(lobbyNewPlayer));
                    break;
                case LobbyPlayerLeftGameRequest lobbyPlayerLeftGame:
                    RaiseOnMainThread(() => LobbyPlayerLeftGameEvent?.Invoke(lobbyPlayerLeftGame));
                    break;
                case LobbyJoinDeniedRequest lobbyJoinDenied:
                    RaiseOnMainThread(() => LobbyJoinDeniedEvent?.Invoke(lobbyJoinDenied));
                    break;
                case LobbyPlayerListRequest lobbyPlayerList:
                    RaiseOnMainThread(() => LobbyPlayerListEvent?.Invoke(lobbyPlayerList.players));
                    break;
                case InvitationAnsweredRequest invitationAnswered:
                    RaiseOnMainThread(() => InvitationAnsweredEvent?.Invoke(invitationAnswered));
                    break;
                case ClientDataRequest clientData:
                    RaiseOnMainThread(() => ClientDataEvent?.Invoke(clientData));
                    break;
                case PlayerPresenceUpdateRequest playerPresenceUpdate:
                    RaiseOnMainThread(() => PlayerPresenceUpdateEvent?.Invoke(playerPresenceUpdate));
                    break;
                case PlayerJoinedRequest playerJoined:
                    RaiseOnMainThread(() => PlayerJoinedEvent?.Invoke(playerJoined));
                    break;
                case PlayerTimeoutRequest playerTimeout:
                    RaiseOnMainThread(() => PlayerTimeoutEvent?.Invoke(playerTimeout));
                    break;
                case GameAbortedRequest gameAborted:
                    RaiseOnMainThread(() => GameAbortedEvent?.Invoke(gameAborted));
                    break;
                case ClientChatRequest clientChat:
                    RaiseOnMainThread(() => ClientChatEvent?.Invoke(clientChat));
                    break;
                case AsyncBuddyListContentRequest buddyList:
                    RaiseOnMainThread(() => AsyncBuddyListEvent?.Invoke(buddyList.players));
                    break;
                case AsyncIgnoreListContentRequest ignoreList:
                    RaiseOnMainThread(() => AsyncIgnoreListEvent?.Invoke(ignoreList.players));
                    break;
                // Any other message type, and a null message, is logged and ignored; no event is
                // raised.
                default:
                    Debug.LogWarning("ServerConnection - no handler for " + (message == null ? "null" : message.GetType().Name));
                    break;
            }
        }

        private void SignedIn(AsyncConnectedRequest connected)
        {
            // Only moves the state forward: a sign-in while in GameLogicInitialized keeps that
            // state instead of dropping back to LoginIn.
            if (ConnectionState < ConnectionState.LoginIn)
            {
                ConnectionState = ConnectionState.LoginIn;
            }
            // Raised before ReconnectedToServerEvent, so reconnection handlers run after the plain
            // sign-in handlers.
            AsyncConnectedEvent?.Invoke(connected);
            // Example: the first AsyncConnectedRequest moves Connected to LoginIn and raises only
            // AsyncConnectedEvent; after the link is lost and a new transport signs in, the same
            // request raises both events.
            if (_wasSignedIn)
            {
                ReconnectedToServerEvent?.Invoke();
            }
            _wasSignedIn = true;
        }

        /// <summary>The transport lost the server (DisconnectRequest): it is unplugged, and the disconnection is not the client's doing.</summary>
        private void ConnectionLost()
        {
            // The transport may already have been unplugged before this queued call ran; then
            // there is nothing to tear down and no event is raised.
            if (_transport == null)
            {
                return;
            }
            // Repeats the setter's teardown directly instead of assigning Transport = null, which
            // would raise DisconnectedFromServerEvent with true.
            _transport.MessageReceived -= Receive;
            (_transport as IDisposable)?.Dispose();
            _transport = null;
            ConnectionState = ConnectionState.Disconnected;
            // Invoked directly because this method already runs through RaiseOnMainThread; false
            // marks a loss the client did not cause.
            DisconnectedFromServerEvent?.Invoke(false);
        }

        private static void RaiseOnMainThread(Action raise)
        {
            // Relies on EventManager to run the queued action on the main thread.
            EventManager.Instance.QueueEvent(raise);
        }

        #endregion
    }
}
