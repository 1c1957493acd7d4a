// Stands in for the game's asynchronous game server (com.zenmerix.async protocol), on loopback, with its state in
// memory. It does what the client's requests need: sign-in with a name, the lobby (open games, join, leave, start
// when full), games with friends (invitations), the games' status, committed game states and multicast messages
// passed to the other players, presence, the outcome, forfeits. Frames are the client's (TcpServerTransport).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.zenmerix;
using com.zenmerix.async;
using RentaBex.WelviNor.Plugin.Network;

namespace GameServer
{
    public partial class AsyncGameServer
    {
        private readonly TcpListener _listener;

        private readonly object _lock = new object();

        private readonly List<ClientSession> _sessions = new List<ClientSession>();

        private readonly Dictionary<string, int> _accounts = new Dictionary<string, int>();

        private readonly List<ServerGame> _games = new List<ServerGame>();

        private long _lastGameId;

        private volatile bool _stopped;

        /// <summary>Listens on loopback at <paramref name="port"/> (0: a free port, see Port).</summary>
        public AsyncGameServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Stop()
        {
            _stopped = true;
            _listener.Stop();
            lock (_lock)
            {
                _sessions.ForEach(s => s.Close());
            }
        }

        private void AcceptLoop()
        {
            while (!_stopped)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                client.NoDelay = true;
                ClientSession session = new ClientSession(client);
                lock (_lock)
                {
                    // Accepted while Stop closed the others: closed too.
                    if (_stopped)
                    {
                        session.Close();
                        return;
                    }
                    _sessions.Add(session);
                }
                new Thread(() => ReadLoop(session)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        private void ReadLoop(ClientSession session)
        {
            try
            {
                object message;
                while ((message = TcpServerTransport.ReadMessage(session.Stream)) != null)
                {
                    lock (_lock)
                    {
                        Handle(session, message);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                // A request that the stand-in cannot handle closes its link, not the process that hosts the server.
                Console.WriteLine("GameServer - " + e);
            }
            lock (_lock)
            {
                _sessions.Remove(session);
                LeavePresentGame(session);
                SendLobbyPlayers();
            }
            session.Close();
        }

        private void Handle(ClientSession session, object message)
        {
            if (message is AsyncAuthRequest auth)
            {
                SignIn(session, auth);
                return;
            }
            if (session.Player == null)
            {
                session.Send(new AsyncConnectionErrorRequest { code = AsyncConnectionErrorRequest.ConnectionError.UNKNOWN_PLAYER });
                return;
            }
            switch (message)
            {
                case EnterLobbyRequest _:
                    session.InLobby = true;
                    session.Send(OpenGames());
                    SendLobbyPlayers();
                    break;
                case ExitLobbyRequest _:
                    session.InLobby = false;
                    SendLobbyPlayers();
                    break;
                case LobbyCreateGameRequest create:
                    CreateLobbyGame(session, create);
                    break;
                case LobbyJoinGameRequest join:
                    JoinLobbyGame(session, join);
                    break;
                case LobbyLeaveGameRequest leave:
                    LeaveLobbyGame(session, leave.game_id);
                    break;
                case EngageGameWithFriendsRequest engage:
                    CreateInvitationGame(session, engage);
                    break;
                case AnswerInvitationRequest answer:
                    AnswerInvitation(session, answer);
                    break;
                case WhatsNewPussycatRequest whatsNew:
                    session.Send(new GameStatusReportRequest
                    {
                        reports = _games.Where(g => g.SeatOf(session.Player.w_w_w_id) != 0 && IsReported(g)
                            && (whatsNew.game_id == 0 || g.Id == whatsNew.game_id)).Select(g => g.Report).ToList(),
                    });
                    break;
                case SwitchedToGameRequest switched:
                    SwitchToGame(session, switched.game_id);
                    break;
                case LeaveSyncGameRequest _:
                    LeavePresentGame(session);
                    break;
                case CommitActionRequest commit:
                    Commit(session, commit);
                    break;
                case MulticastDataRequest multicast:
                    Multicast(session, multicast);
                    break;
                case GameOverRequest gameOver:
                    GameOver(session, gameOver);
                    break;
                case GameOutcomeConfirmationRequest confirmation:
                    ServerGame seenGame = PlayerGame(session, confirmation.game_id);
                    seenGame?.Report.outcome_not_seen.Remove(seenGame.SeatOf(session.Player.w_w_w_id));
                    break;
                case GameForfeitRequest forfeit:
                    Forfeit(session, forfeit.game_id);
                    break;
                case ResumeSyncGameRequest _:
                case GameAbortedConfirmationRequest _:
                    break;
                default:
                    if (!HandleSocial(session, message))
                        Console.WriteLine("GameServer - " + message.GetType().Name + " not handled");
                    break;
            }
        }

        /// <summary>Any name signs in; the same name is the same account (w_w_w_id) again.</summary>
        private void SignIn(ClientSession session, AsyncAuthRequest auth)
        {
            if (string.IsNullOrEmpty(auth.login_name))
            {
                session.Send(new AsyncConnectionErrorRequest { code = AsyncConnectionErrorRequest.ConnectionError.BAD_CREDENTIALS });
                return;
            }
            int wwwId;
            if (!_accounts.TryGetValue(auth.login_name, out wwwId))
            {
                wwwId = _accounts.Count + 1;
                _accounts.Add(auth.login_name, wwwId);
            }
            session.Player = new Player { name = auth.login_name, w_w_w_id = wwwId };
            Console.WriteLine("GameServer - " + auth.login_name + " signed in");
            session.Send(new AsyncConnectedRequest { player = session.Player });
        }

        private void CreateLobbyGame(ClientSession session, LobbyCreateGameRequest create)
        {
            ServerGame game = NewGame(create.configuration, create.password);
            AddPlayer(game, session.Player);
            session.Send(new LobbyGameCreatedRequest { game = game.Details() });
            BroadcastOpenGames();
        }

        private void JoinLobbyGame(ClientSession session, LobbyJoinGameRequest join)
        {
            ServerGame game = _games.Find(g => g.Id == join.game_id);
            LobbyJoinDeniedRequest.JoinError? denied = null;
            if (game == null)
                denied = LobbyJoinDeniedRequest.JoinError.UNKNOWN_GAME;
            else if (game.Report.status != GameStatus.NOT_STARTED)
                denied = LobbyJoinDeniedRequest.JoinError.GAME_STARTED;
            else if (game.SeatOf(session.Player.w_w_w_id) != 0)
                denied = LobbyJoinDeniedRequest.JoinError.ALREADY_IN_GAME;
            else if (game.Players.Count >= game.Report.configuration.max_players)
                denied = LobbyJoinDeniedRequest.JoinError.GAME_FULL;
            else if (game.Password != (join.password ?? string.Empty))
                denied = LobbyJoinDeniedRequest.JoinError.WRONG_PASSWORD;
            if (denied != null)
            {
                session.Send(new LobbyJoinDeniedRequest { game_id = join.game_id, cause = denied.Value });
                return;
            }

            AddPlayer(game, session.Player);
            SendToPlayers(game, new LobbyNewPlayerRequest { game = game.Details(), joining_player = session.Player.w_w_w_id });
            if (game.Players.Count == game.Report.configuration.max_players)
            {
                // Full: the game starts; no player invited the others (invited_by names no seat).
                game.Start();
                SendToPlayers(game, new GameCreatedRequest { details = game.Details(), invited_by = 0 });
            }
            BroadcastOpenGames();
        }

        private void LeaveLobbyGame(ClientSession session, long gameId)
        {
            ServerGame game = PlayerGame(session, gameId);
            if (game == null || game.Report.status != GameStatus.NOT_STARTED)
            {
                return;
            }
            Player leaving = game.Players.Find(p => p.w_w_w_id == session.Player.w_w_w_id);
            game.Players.Remove(leaving);
            game.Renumber();
            if (game.Players.Count == 0)
            {
                _games.Remove(game);
            }
            LobbyPlayerLeftGameRequest left = new LobbyPlayerLeftGameRequest { game = game.Details(), leaving_player = leaving };
            session.Send(left);
            SendToPlayers(game, left);
            BroadcastOpenGames();
        }

        /// <summary>A game with friends: the creator and the invitees (known accounts) are seated; it starts when every invitee accepted.</summary>
        private void CreateInvitationGame(ClientSession session, EngageGameWithFriendsRequest engage)
        {
            ServerGame game = NewGame(engage.configuration, null);
            game.Report.status = GameStatus.WAITING_INVITATION;
            game.Report.invitation = new InvitationDetails();
            AddPlayer(game, session.Player);
            foreach (int invitee in engage.invitees)
            {
                KeyValuePair<string, int> account = _accounts.FirstOrDefault(a => a.Value == invitee);
                if (account.Key != null && game.SeatOf(invitee) == 0)
                {
                    AddPlayer(game, new Player { name = account.Key, w_w_w_id = invitee });
                }
            }
            game.Report.invitation.confirmation.Add(new InvitationDetails.Confirmation { player_id = 1 });
            SendToPlayers(game, new GameCreatedRequest { details = game.Details(), invited_by = 1 });
        }

        private void AnswerInvitation(ClientSession session, AnswerInvitationRequest answer)
        {
            ServerGame game = PlayerGame(session, answer.game_id);
            if (game == null || game.Report.status != GameStatus.WAITING_INVITATION)
            {
                return;
            }
            int seat = game.SeatOf(session.Player.w_w_w_id);
            SendToPlayers(game, new InvitationAnsweredRequest { game_id = game.Id, accept = answer.accept, invitee = game.Players.Find(p => p.id == seat) }, session);
            if (!answer.accept)
            {
                game.Report.status = GameStatus.ABORTED;
                return;
            }
            game.Report.invitation.confirmation.Add(new InvitationDetails.Confirmation { player_id = seat });
            if (game.Report.invitation.confirmation.Count == game.Players.Count)
            {
                game.Start();
            }
        }

        private void SwitchToGame(ClientSession session, long gameId)
        {
            ServerGame game = PlayerGame(session, gameId);
            if (game == null)
            {
                return;
            }
            LeavePresentGame(session);
            session.PresentGame = gameId;
            int seat = game.SeatOf(session.Player.w_w_w_id);
            List<ClientSession> others = PresentSessions(game).Where(s => s != session).ToList();
            others.ForEach(s => s.Send(new PlayerPresenceUpdateRequest { game_id = gameId, online_players = { seat } }));
            session.Send(new PlayerPresenceUpdateRequest
            {
                game_id = gameId,
                online_players = others.Select(s => game.SeatOf(s.Player.w_w_w_id)).ToList(),
                offline_players = game.Players.Select(p => p.id).Where(id => id != seat && !others.Exists(s => game.SeatOf(s.Player.w_w_w_id) == id)).ToList(),
            });
        }

        private void LeavePresentGame(ClientSession session)
        {
            ServerGame game = session.Player != null ? PlayerGame(session, session.PresentGame) : null;
            session.PresentGame = 0;
            if (game != null)
            {
                int seat = game.SeatOf(session.Player.w_w_w_id);
                PresentSessions(game).ForEach(s => s.Send(new PlayerPresenceUpdateRequest { game_id = game.Id, offline_players = { seat } }));
            }
        }

        /// <summary>Keeps the committed game state and passes the game's new status to the other players looking at it.</summary>
        private void Commit(ClientSession session, CommitActionRequest commit)
        {
            ServerGame game = PlayerGame(session, commit.game_id);
            if (game == null || game.Report.status != GameStatus.IN_PROGRESS)
            {
                return;
            }
            game.Report.configuration.data = commit.data;
            game.Report.active_player = ActivePlayer(commit.data, game.Report.active_player);
            SendReport(game, session);
        }

        /// <summary>Passes the data to the listed seats, the sender's included when listed.</summary>
        private void Multicast(ClientSession session, MulticastDataRequest multicast)
        {
            ServerGame game = PlayerGame(session, multicast.game_id);
            if (game == null)
            {
                return;
            }
            ClientDataRequest clientData = new ClientDataRequest { game_id = game.Id, from_player = game.SeatOf(session.Player.w_w_w_id), data = multicast.data };
            _sessions.Where(s => s.Player != null && multicast.player_ids.Contains(game.SeatOf(s.Player.w_w_w_id))).ToList().ForEach(s => s.Send(clientData));
        }

        private void GameOver(ClientSession session, GameOverRequest gameOver)
        {
            ServerGame game = PlayerGame(session, gameOver.game_id);
            if (game == null || game.Report.status != GameStatus.IN_PROGRESS)
            {
                return;
            }
            game.Report.status = GameStatus.OVER;
            game.Report.configuration.data = gameOver.data ?? game.Report.configuration.data;
            game.Report.outcome_not_seen = game.Players.Where(p => !p.is_bot).Select(p => p.id).ToList();
            Console.WriteLine("GameServer - game " + game.Id + " over: " + string.Join(", ", gameOver.player_ids.Select((id, i) => "seat " + id + " score " + gameOver.scores.ElementAtOrDefault(i))));
            SendReport(game, null);
        }

        /// <summary>The player is out of the game: the seat is a bot's from now on (is_bot; a device plays it), and its players are told.</summary>
        private void Forfeit(ClientSession session, long gameId)
        {
            ServerGame game = PlayerGame(session, gameId);
            if (game == null || game.Report.status != GameStatus.IN_PROGRESS)
            {
                return;
            }
            int seat = game.SeatOf(session.Player.w_w_w_id);
            game.Players.Find(p => p.id == seat).is_bot = true;
            game.Report.clock.Find(c => c.player_id == seat).clock.remaining = 0;
            if (game.Players.Count(p => !p.is_bot) < 2)
            {
                game.Report.status = GameStatus.OVER;
                game.Report.outcome_not_seen = game.Players.Where(p => !p.is_bot).Select(p => p.id).ToList();
            }
            SendToPlayers(game, new PlayerTimeoutRequest { game_id = game.Id, player_id = seat, status = PlayerTimeoutRequest.PlayerStatus.FORFEIT });
            SendReport(game, null);
        }

        private ServerGame NewGame(GameConfiguration configuration, string password)
        {
            ServerGame game = new ServerGame(++_lastGameId, configuration ?? new GameConfiguration(), password, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            _games.Add(game);
            return game;
        }

        private static void AddPlayer(ServerGame game, Player account)
        {
            game.Players.Add(new Player { name = account.name, w_w_w_id = account.w_w_w_id, id = game.Players.Count + 1 });
        }

        /// <summary>A game of the session's player, or null.</summary>
        private ServerGame PlayerGame(ClientSession session, long gameId)
        {
            return _games.Find(g => g.Id == gameId && g.SeatOf(session.Player.w_w_w_id) != 0);
        }

        /// <summary>What-is-new lists the games started or waiting for invitations, and the games over until their outcome is seen.</summary>
        private static bool IsReported(ServerGame game)
        {
            GameStatus status = game.Report.status;
            return status == GameStatus.IN_PROGRESS || status == GameStatus.WAITING_INVITATION
                || (status == GameStatus.OVER && game.Report.outcome_not_seen.Count > 0);
        }

        private GameList OpenGames()
        {
            return new GameList { games = _games.Where(g => g.Report.status == GameStatus.NOT_STARTED).Select(g => g.Details()).ToList() };
        }

        private void BroadcastOpenGames()
        {
            GameList openGames = OpenGames();
            _sessions.Where(s => s.InLobby).ToList().ForEach(s => s.Send(openGames));
        }

        /// <summary>Sends to every connected session of the game's players, but <paramref name="except"/>.</summary>
        private void SendToPlayers(ServerGame game, object message, ClientSession except = null)
        {
            _sessions.Where(s => s != except && s.Player != null && game.SeatOf(s.Player.w_w_w_id) != 0).ToList().ForEach(s => s.Send(message));
        }

        /// <summary>The game's status to the players looking at it, but <paramref name="except"/>.</summary>
        private void SendReport(ServerGame game, ClientSession except)
        {
            GameStatusReportRequest report = new GameStatusReportRequest { reports = { game.Report } };
            PresentSessions(game).Where(s => s != except).ToList().ForEach(s => s.Send(report));
        }

        private List<ClientSession> PresentSessions(ServerGame game)
        {
            return _sessions.Where(s => s.PresentGame == game.Id && s.Player != null).ToList();
        }

        /// <summary>The seat whose turn it is in a committed state (the first of its next players).</summary>
        private static int ActivePlayer(byte[] data, int previous)
        {
            if (data == null)
            {
                return previous;
            }
            BangGameState state;
            using (MemoryStream stream = new MemoryStream(data))
            {
                state = (BangGameState)new SoldeLix().Deserialize(stream, null, typeof(BangGameState));
            }
            return state != null && state.NextPlayers.Count > 0 ? state.NextPlayers[0] : previous;
        }
    }
}
