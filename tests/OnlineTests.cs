using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using Assets.Code.Domain.Cards;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using Assets.Code.Manager;
using Assets.Code.Model.Persistence;
using Assets.Code.Model.UI;
using Assets.Code.View;
using com.zenmerix.async;
using GameServer;
using RentaBex.Bang.Domain;
using RentaBex.Bang.Logic;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Manager;
using RentaBex.WelviNor.Plugin.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bang.Tests
{
    /// <summary>
    /// Online play: clients signed in through AuthenticationLogic and the ServerConnection's TCP transport, in the
    /// lobby through LobbyGameLogic, against the game server stand-in listening on a free loopback port.
    /// </summary>
    public class OnlineTests : GameTest, IDisposable
    {
        /// <summary>
        /// Built on port 0; SignIn reads the port the server really listens on from _server.Port.
        /// </summary>
        private readonly AsyncGameServer _server = new AsyncGameServer(0);

        /// <summary>
        /// Every client signed in, so that Dispose can drop each one's transport before the server
        /// stops.
        /// </summary>
        private readonly System.Collections.Generic.List<Client> _clients = new System.Collections.Generic.List<Client>();

        private class Client
        {
            public ServerConnection Connection;
            public BangPersistence Persistence;
            public LobbyGameLogic Lobby;
            public AuthenticationLogic Authentication;
        }

        /// <summary>
        /// xUnit builds one instance a test, so each test gets a server of its own, started before
        /// any client connects.
        /// </summary>
        public OnlineTests()
        {
            _server.Start();
            // The lobby reports to the analytics when it has its first lists.
            new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
        }

        public void Dispose()
        {
            // Closed by the clients first, the links report no lost server to the next test's engine.
            _clients.ForEach(client => client.Connection.Transport = null);
            _server.Stop();
            // The game scene's entry set by StartedGame or BobsTurnOnThisDevice would stay in the
            // shared scene table for the next test.
            SceneManager.SceneTable.Remove(GameView.SceneName);
        }

        /// <summary>A player connected, signed in with a name and in the lobby (by default on a connection of its own).</summary>
        private Client SignIn(string name, ServerConnection connection = null, BangPersistence persistence = null)
        {
            // A fresh connection and persistence by default; the game's own when the client plays
            // on this device.
            Client client = new Client
            {
                Connection = connection ?? new ServerConnection(),
                Persistence = persistence ?? new BangPersistence(),
            };
            // Set before Connect, so the link goes to this test's server.
            client.Connection.ServerAddress = "127.0.0.1:" + _server.Port;
            // Kept before connecting, so Dispose drops its transport even when the sign-in below
            // fails.
            _clients.Add(client);
            AuthenticationLogic authentication = client.Authentication = new AuthenticationLogic(client.Connection, client.Persistence);
            // The sign-in waits for the link: it is sent under the name only once the connection
            // is up.
            authentication.ConnectedToServerEvent += () => authentication.AuthenticateUser(name, string.Empty);
            authentication.Init();
            authentication.Connect();
            // Signed in once the persistence has its connected player; a false WaitFor fails the
            // test with the name.
            Assert.True(WaitFor(() => client.Persistence.ConnectedPlayer != null), name + " signed in");

            // The lobby comes after the sign-in, on the persistence that now holds the connected
            // player.
            client.Lobby = new LobbyGameLogic(client.Connection, client.Persistence);
            client.Lobby.Init();
            return client;
        }

        private static long CreateGame(Client creator, string password)
        {
            // Two seats at least and at most: the game starts as soon as one other player joins.
            // Private only for a non-empty password.
            GameConfiguration configuration = new GameConfiguration
            {
                name = "Game of " + creator.Persistence.ConnectedPlayer.name,
                min_players = 2,
                max_players = 2,
                timeout = 1800,
                @private = password.Length > 0,
                game_mode = GameConfiguration.GameMode.Asynchronous,
                first_player = 1,
            };
            creator.Lobby.CreateOnlineGame(configuration, password);
            // The details come back from the server once the game is made; their game_id is the
            // server's.
            Assert.True(WaitFor(() => creator.Persistence.CurrentGameDetails != null));
            return creator.Persistence.CurrentGameDetails.game_id;
        }

        /// <summary>The game as the lobby lists it to <paramref name="client"/>.</summary>
        private static GameDetails Listed(Client client, long gameId)
        {
            GameDetails listed = null;
            // A list without the game keeps the one found before; the handler stays on the lobby
            // after the call.
            client.Lobby.LobbyOpenGameListEvent += list => listed = list.games.Find(g => g.game_id == gameId) ?? listed;
            // The lists are asked for at once, not waited for.
            client.Connection.EnterLobbyRequest();
            Assert.True(WaitFor(() => listed != null), "game " + gameId + " listed");
            return listed;
        }

        /// <summary>Alice's two-seat game, joined by Bob: it starts, and each lobby loads the game scene.</summary>
        private long StartedGame(Client alice, Client bob, out int gameScenesLoaded)
        {
            // The game scene is counted, not loaded: each lobby that sees the start loads it once,
            // so 2 means both did.
            int loads = 0;
            SceneManager.SceneTable[GameView.SceneName] = () => loads++;
            // As in the loading scene: the view under a root kept across scenes.
            GameObject loadingView = new GameObject("LoadingView");
            loadingView.transform.SetParent(new GameObject("Loading").transform);
            loadingView.AddComponent<LoadingView>();

            // Private: Bob's join below has to give the same password.
            long gameId = CreateGame(alice, "pw");
            bob.Lobby.JoinGame(Listed(bob, gameId), "pw");
            // Not asserted here: callers check the count handed back in gameScenesLoaded.
            WaitFor(() => loads == 2);
            gameScenesLoaded = loads;
            return gameId;
        }

        /// <summary>The online saloon on this device, its user signed in under a name: the lobby panel lists the open games.</summary>
        private OnlineGamePanel OnlineSaloon(string name)
        {
            // The saloon follows the lobby with a logic of its own.
            SignIn(name, NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence).Lobby.Dispose();
            // The example scenes are registered so that LoadScene finds the saloon.
            Example.Scenes.Register();
            // Set before the scene loads; the wait below expects the saloon on its online panel.
            PersistenceManager.Persistence.ShowOnlineSaloon = true;
            SceneManager.LoadScene(SaloonView.SceneName);
            // Instance stays null until the saloon's view is up.
            Assert.True(WaitFor(() => SaloonView.Instance != null && SaloonView.Instance.ui.OnlineGamePanel.Visibility == Visibility.Visible));
            return SaloonView.Instance.ui.OnlineGamePanel;
        }

        /// <summary>The items that the lobby panel shows in its list of open games.</summary>
        private static GameItemUI[] OpenedItems(OnlineGamePanel lobby)
        {
            // Items gone back to the cache stay in the container hidden: only the visible ones are
            // shown games.
            return lobby.ui.OpenedGamesContainer.GetComponentsInChildren<GameItemUI>().Where(i => i.Visibility == Visibility.Visible).ToArray();
        }

        [Fact]
        public void CreatedGameIsListedToAnotherPlayer()
        {
            Client alice = SignIn("Alice");
            Client bob = SignIn("Bob");
            GameList openGames = null;
            // Subscribed before the game is made, so the list that first carries it is not missed.
            bob.Lobby.LobbyOpenGameListEvent += list => openGames = list;

            long gameId = CreateGame(alice, string.Empty);

            // Lists can come before the game is in them: the wait is for one that has it.
            Assert.True(WaitFor(() => openGames != null && openGames.games.Exists(g => g.game_id == gameId)));
            GameDetails listed = openGames.games.Find(g => g.game_id == gameId);
            // The creator is the first player of the listed game.
            Assert.Equal("Alice", listed.players[0].name);
            Assert.Equal(2, listed.configuration.max_players);
        }

        [Fact]
        public void ItemOfAGameNoLongerOpenShowsTheNextOpenGameAndGoesWithIt()
        {
            // Alice on this device's saloon; Bob and Carl each on a connection of their own.
            OnlineGamePanel lobby = OnlineSaloon("Alice");
            Client bob = SignIn("Bob");
            long bobsGame = CreateGame(bob, string.Empty);
            GameItemUI item = null;
            // The item is kept to check that very object once Bob's game goes away.
            Assert.True(WaitFor(() => (item = OpenedItems(lobby).FirstOrDefault(i => i.GameDetails?.game_id == bobsGame)) != null));

            // Bob's game goes away: its item is hidden, back in the cache; then Carl's game is listed.
            bob.Lobby.LeaveCurrentWaitingGame();
            // Hidden through its game object, not its Visibility.
            Assert.True(WaitFor(() => !item.gameObject.activeSelf));
            Client carl = SignIn("Carl");
            long carlsGame = CreateGame(carl, string.Empty);
            Assert.True(WaitFor(() => OpenedItems(lobby).Any(i => i.GameDetails?.game_id == carlsGame)));

            // Carl's game goes away too: no item is left showing it.
            carl.Lobby.LeaveCurrentWaitingGame();
            // Only visible items count, so an item still showing Carl's game would keep the length
            // above zero.
            Assert.True(WaitFor(() => OpenedItems(lobby).Length == 0), "the open games list is empty again");
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Client alice = SignIn("Alice");
            Client bob = SignIn("Bob");
            long gameId = CreateGame(alice, "secret");
            LobbyJoinDeniedRequest denied = null;
            // Subscribed before the join, so the refusal is not missed.
            bob.Lobby.LobbyJoinDeniedEvent += request => denied = request;

            bob.Lobby.JoinGame(Listed(bob, gameId), "wrong");

            Assert.True(WaitFor(() => denied != null));
            Assert.Equal(LobbyJoinDeniedRequest.JoinError.WRONG_PASSWORD, denied.cause);
            // A fresh listing: the refused join left Alice alone in her game.
            Assert.Single(Listed(bob, gameId).players);
        }

        [Fact]
        public void PasswordTypedInTheConfigurationThenCancelledLeavesTheCreatedGameOpenToAll()
        {
            OnlineGamePanel lobby = OnlineSaloon("Alice");
            Client bob = SignIn("Bob");
            OnlineCreateGamePanel create = SaloonView.Instance.ui.OnlineCreateGamePanel;
            Assert.True(Example.Start.Press(lobby.transform.Find("NewGameButton").GetComponent<ButtonExtended>()));
            Assert.True(WaitFor(() => create.Visibility == Visibility.Visible));
            // Seats 2 to 4 added one at a time, with 20 frames between presses for the panel to
            // take each.
            for (int seat = 2; seat <= 4; seat++)
            {
                Assert.True(Example.Start.Press(create.ui.AddSlot));
                EngineLoop.Run(20);
            }
            // The user types a password in the configuration popup, then cancels it.
            GameConfigurationPopup configuration = create.ui.GameConfigurationPopup;
            Assert.True(Example.Start.Press(create.transform.Find("GameConfigurationButton").GetComponent<ButtonExtended>()));
            Assert.True(WaitFor(() => configuration.Visibility == Visibility.Visible));
            configuration.ui.PasswordInputField.text = "secret";
            Assert.True(Example.Start.Press(configuration, false));
            Assert.True(WaitFor(() => configuration.Visibility == Visibility.Hidden));

            Assert.True(Example.Start.Press(create.ui.CreateGameButton));

            Assert.True(WaitFor(() => PersistenceManager.Persistence.CurrentGameDetails != null));
            // The game as the lobby lists it to Bob: not private although a password was typed.
            GameDetails listed = Listed(bob, PersistenceManager.Persistence.CurrentGameDetails.game_id);
            Assert.False(listed.configuration.@private);
            LobbyNewPlayerRequest joined = null;
            // The saloon's own lobby logic reports who joins Alice's game.
            SaloonView.Instance.LobbyGameLogic.LobbyNewPlayerEvent += request => joined = request;
            // No password given: the join goes through only on a game open to all.
            bob.Lobby.JoinGame(listed);
            Assert.True(WaitFor(() => joined != null), "Bob joined without a password");
        }

        [Fact]
        public void FullGameStartsForBothPlayers()
        {
            Client alice = SignIn("Alice");
            Client bob = SignIn("Bob");
            LobbyNewPlayerRequest newPlayer = null;
            // Subscribed before the game starts, so Bob's join is seen.
            alice.Lobby.LobbyNewPlayerEvent += request => newPlayer = request;

            long gameId = StartedGame(alice, bob, out int gameScenesLoaded);

            Assert.Equal(2, gameScenesLoaded);
            Assert.Equal(bob.Persistence.ConnectedPlayer.w_w_w_id, newPlayer.joining_player);
            Assert.Equal(gameId, alice.Persistence.CurrentGameDetails.game_id);
            Assert.Equal(gameId, bob.Persistence.CurrentGameDetails.game_id);
            // Seats in order of arrival: the creator, then the player who joined.
            Assert.Equal(new[] { "Alice", "Bob" }, bob.Persistence.CurrentGameDetails.players.ConvertAll(p => p.name));
            // Started, the game is no longer open in the lobby.
            GameList openGames = null;
            bob.Lobby.LobbyOpenGameListEvent += list => openGames = list;
            bob.Connection.EnterLobbyRequest();
            Assert.True(WaitFor(() => openGames != null));
            Assert.DoesNotContain(openGames.games, g => g.game_id == gameId);
        }

        [Fact]
        public void CommittedStateAndMessagesReachTheOtherPlayer()
        {
            Client alice = SignIn("Alice");
            Client bob = SignIn("Bob");
            long gameId = StartedGame(alice, bob, out _);
            StatusReport report = null;
            BangMessage message = null;
            // All handlers are set before the game is switched to, so no push is missed.
            bob.Connection.GameStatusReportEvent += r => report = r;
            bob.Connection.ClientDataEvent += data => message = bob.Connection.DeseralizeData<BangMessage>(data.data);
            PlayerPresenceUpdateRequest presence = null;
            alice.Connection.PlayerPresenceUpdateEvent += update => presence = update;
            // In the game, the lobbies no longer ask for news: what Bob gets, the server pushed.
            alice.Lobby.StopAskServerAsync();
            bob.Lobby.StopAskServerAsync();
            // Alice switches first: Bob's player (2) shows offline to her until he switches too.
            alice.Connection.SwitchedToGameRequest(gameId);
            Assert.True(WaitFor(() => presence != null && presence.offline_players.Contains(2)));
            bob.Connection.SwitchedToGameRequest(gameId);
            // The same presence variable, replaced by the update that has Bob online.
            Assert.True(WaitFor(() => presence.online_players.Contains(2)));
            BangGameState state = new BangGameState();
            // Bob (2) first: the report's active player is the first of NextPlayers.
            state.NextPlayers.AddRange(new[] { 2, 1 });

            alice.Connection.CommitActionRequest(gameId, state);
            // Sent to player 2 alone.
            alice.Connection.MultiCastDataRequest(gameId, new System.Collections.Generic.List<int> { 2 }, new BangMessage(state, BangMessageType.NextPlayer, 1));

            // A report can come before the committed data: the wait is for one that carries it.
            Assert.True(WaitFor(() => report != null && report.configuration.data != null && message != null));
            Assert.Equal(gameId, report.game_id);
            Assert.Equal(2, report.active_player);
            Assert.Equal(new[] { 2, 1 }, bob.Connection.DeseralizeData<BangGameState>(report.configuration.data).NextPlayers);
            Assert.Equal(BangMessageType.NextPlayer, message.MessageType);
        }

        /// <summary>Alice's game with Bob (and Carl for three) open in the game view of this device, at Bob's turn (or at Alice's
        /// after the events <paramref name="played"/>): the logic of this device, Alice's (or Bob's when <paramref name="bobHere"/>).</summary>
        private BangDistantGameplayLogic BobsTurnOnThisDevice(out Client alicesClient, out Client bobsClient, int players = 2, IEvent[] played = null, bool bobHere = false)
        {
            // Alice plays on this device (the game's own connection and persistence); Bob on a connection of his own (or the other way).
            Client alice = bobHere ? SignIn("Alice") : SignIn("Alice", NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence);
            Client bob = bobHere ? SignIn("Bob", NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence) : SignIn("Bob");
            // The loading view under a canvas root of its own.
            new GameObject("LoadingCanvas").AddComponent<Canvas>().gameObject.AddComponent<LoadingView>();
            // Here the game scene really loads, through the example scenes.
            SceneManager.SceneTable[GameView.SceneName] = Example.Scenes.Game;
            // Cleared so that the wait below sees the logic of this game, not one left by an
            // earlier test.
            GameplayManager.GameplayLogic = null;
            // The game as OnlineCreateGamePanel.CreateGame makes it, Bob's seat first to play.
            List<PlayerParameter> parameters = Enumerable.Range(1, players)
                .Select(seat => new PlayerParameter(null, string.Empty, seat == 1 ? PlayerType.Human : PlayerType.EmptySlot)).ToList();
            // Seats numbered from 1: seat 1 human, the others empty until the players join.
            BangGameState state = new BangGameState();
            state.PlayerSeats.AddRange(parameters.Select((p, i) => p.ToPlayerSeat(i + 1)));
            state.Events.Add(new GameInitializationEvent(1, parameters, 42));
            // Four cards dealt to every seat, before any played event.
            state.Events.AddRange(Enumerable.Range(1, players).Select(seat => new DrawCardEvent(seat, 4, null)));
            state.Events.AddRange(played ?? new IEvent[0]);
            // With no played events Bob (2) is first; after them it is Alice's (1) turn.
            state.NextPlayers.AddRange(played == null ? new[] { 2, 1 } : new[] { 1, 2 });
            // first_player follows the first of NextPlayers; the state goes to the server in data.
            GameConfiguration configuration = new GameConfiguration
            {
                min_players = players,
                max_players = players,
                timeout = 1800,
                game_mode = GameConfiguration.GameMode.Asynchronous,
                first_player = state.NextPlayers[0],
                data = alice.Connection.SeralizeData(state),
            };
            alice.Lobby.CreateOnlineGame(configuration, string.Empty);
            Assert.True(WaitFor(() => alice.Persistence.CurrentGameDetails != null));

            bob.Lobby.JoinGame(Listed(bob, alice.Persistence.CurrentGameDetails.game_id));
            // The third seat only for three players: the game starts only with every seat taken.
            if (players == 3)
            {
                Client carl = SignIn("Carl");
                carl.Lobby.JoinGame(Listed(carl, alice.Persistence.CurrentGameDetails.game_id));
            }

            // The game scene's logic, in game and with a current player.
            Assert.True(WaitFor(() => GameplayManager.GameplayLogic != null && GameplayManager.GameplayLogic.State == BangStates.InGame
                && GameplayManager.GameplayLogic.CurrentPlayer != null));
            alicesClient = alice;
            bobsClient = bob;
            // Fails if this device opened the game on another logic.
            return Assert.IsType<BangDistantGameplayLogic>(GameplayManager.GameplayLogic);
        }

        [Fact]
        public void StartedGameOpensInTheGameViewOnTheDistantLogicAtTheFirstPlayersTurn()
        {
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out Client bob);
            // Bob shoots as the game opens here: his character draws its gun on this board.
            bob.Connection.MultiCastDataRequest(alice.Persistence.CurrentGameDetails.game_id, new List<int> { 1 }, new BangMessage(logic.GameState, BangMessageType.BeginShoot, 2, 2));

            Assert.True(WaitFor(() => ((GameView)GameViewManager.GameView).GetPlayerUI(2).CharacterMesh.FindChildRecursively("BoneGun")?.childCount > 0));
            // This device is Alice (seat 1); the current and main player is Bob (seat 2).
            Assert.Equal(1, logic.LocalPlayer.Index);
            Assert.Equal(2, logic.CurrentPlayer.Index);
            Assert.Equal(2, logic.MainPlayer.Index);
            Assert.Equal(new[] { "Alice", "Bob" }, logic.GameState.PlayerSeats.Select(s => s.Name));
            // The game's connection is shared with the next tests: the logics stop following it.
            logic.Dispose();
            alice.Lobby.Dispose();
        }

        [Fact]
        public void EachHudOnTheBoardOfTheSecondPlayerShowsThePlayerOfTheSliceItIsAnchoredTo()
        {
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out _, out Client bob, bobHere: true);
            GameView view = (GameView)GameViewManager.GameView;

            // On Bob's device the local seat is 2, yet the slices stay in seat order.
            Assert.Equal(2, logic.LocalPlayer.Index);
            // The HUD of each slice (StartGame anchors HUD i to slice i) names the slice's player.
            Assert.True(WaitFor(() => view.ui.PlayersHUD[1].ui.PlayerNameText.text?.Length > 0));
            Assert.Equal(new[] { "Alice", "Bob" }, view.ui.PlayersUI.Take(2).Select(slice => slice.Player.Name));
            Assert.Equal(new[] { "Alice", "Bob" }, view.ui.PlayersHUD.Take(2).Select(hud => hud.ui.PlayerNameText.text));
            logic.Dispose();
            bob.Lobby.Dispose();
        }

        [Fact]
        public void TurnPlayedBackAfterTheTargetsHitEndsOnlyOnceItsCardIsOver()
        {
            // Alice's Bang! hit Bob: her device plays her turn back, its user ending the turn as soon as the board lets him.
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out _, played: new IEvent[]
            {
                new StartOfTurnEvent(1), new PlayCardOnPlayerEvent(1, 3, CardContext.Unknown, CardZone.Hand, 2, true, "Bang"),
                new TurnEndedEvent(1, 1, 0, new[] { 2 }), new StartOfTurnEvent(2), new PlayerChangeLife(2, 2, -1), new TurnEndedEvent(2, -1, -1, null),
            });
            GameView view = (GameView)GameViewManager.GameView;

            Assert.True(WaitFor(() =>
            {
                // A visible popup starts the turn; a hidden one lets the turn be ended; in
                // between, the loop only waits.
                if (view.ui.MessagePopup.Visibility == Visibility.Visible) view.StartTurn();
                else if (view.ui.MessagePopup.Visibility == Visibility.Hidden) Example.Start.Press(view.ui.EndTurnButton);
                // Done once the last event is Alice's own turn ended.
                return logic.GameState.Events.Last() is TurnEndedEvent ended && ended.PlayerLocalID == 1;
            }));
            // The Bang! is over in the events: a device that opens the game at Alice's next turn does not play it again.
            Assert.Contains(logic.GameState.Events.SkipWhile(e => !(e is PlayerChangeLife)), e => e is EndOfActionEvent);
            logic.Dispose();
            alice.Lobby.Dispose();
        }

        [Fact]
        public void CardShownWhileAnotherMovesIntoTheSameHandLetsThatMoveEndAndTheNextPlayerCome()
        {
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out Client bob);
            long gameId = alice.Persistence.CurrentGameDetails.game_id;
            Carousel bobsHand = ((GameView)GameViewManager.GameView).GetPlayerUI(2).CarouselInHand;
            // The state as committed when the game was made, made to hand the turn to Alice.
            BangGameState state = bob.Connection.DeseralizeData<BangGameState>(alice.Persistence.CurrentGameDetails.configuration.data);
            state.NextPlayers = new List<int> { 1, 2 };
            // Alice's first card in hand goes to Bob; Bob's first card is the one discarded.
            Assets.Code.Model.Cards.Card taken = logic.GetPlayerCards(1, CardZone.Hand)[0];
            Assets.Code.Model.Cards.Card discarded = logic.GetPlayerCards(2, CardZone.Hand)[0];
            Action<BangMessage> send = message => bob.Connection.MultiCastDataRequest(gameId, new List<int> { 1 }, message);

            // Bob's Panic! takes a card of Alice's hand into his; while it moves there, his next card, one that this board
            // has not shown yet, comes into his hand to be discarded; then the turn is Alice's.
            send(new BangMessage(state, BangMessageType.CardMoving, 2, 2, new[] { taken.Id, 1, taken.Index, (int)CardZone.Hand, (int)CardZone.Hand, 0, 0 }));
            // The second move is sent only once the first is animating, so that the two overlap in
            // Bob's hand.
            Assert.True(WaitFor(() => bobsHand.IsAnimating));
            send(new BangMessage(state, BangMessageType.CardMoving, 2, -1, new[] { discarded.Id, 2, discarded.Index, (int)CardZone.Hand, (int)CardZone.Discard, 0, 0 }));
            send(new BangMessage(state, BangMessageType.NextPlayer, 2));

            Assert.True(WaitFor(() => logic.CurrentPlayer.Index == 1), "Alice's turn");
            logic.Dispose();
            alice.Lobby.Dispose();
        }

        [Fact]
        public void CommitOfTheOtherPlayerBeforeItsMessageLeavesTheStateAsItIs()
        {
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out Client bob);
            // The events before Bob's commit.
            int eventCount = logic.GameState.Events.Count;
            // Bob ends his turn: his commit reaches Alice before his NextPlayer message.
            BangGameState state = bob.Connection.DeseralizeData<BangGameState>(alice.Persistence.CurrentGameDetails.configuration.data);
            state.Events.Add(new StartOfTurnEvent(2));
            state.Events.Add(new TurnEndedEvent(2, -1, -1, null));
            state.NextPlayers = new List<int> { 1, 2 };

            bob.Connection.CommitActionRequest(alice.Persistence.CurrentGameDetails.game_id, state);

            // The commit reaches the details: the server now has Alice (1) as active player.
            Assert.True(WaitFor(() => ((StatusReport)alice.Persistence.CurrentGameDetails).active_player == 1));
            // The board keeps its events and Bob's turn until his message comes.
            Assert.Equal(eventCount, logic.GameState.Events.Count);
            Assert.Equal(2, logic.CurrentPlayer.Index);
            logic.Dispose();
            alice.Lobby.Dispose();
        }

        [Fact]
        public void GameOverOfTheOtherPlayerBringsItsLastStateAndTheOutcomeHere()
        {
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out Client bob);
            long gameId = alice.Persistence.CurrentGameDetails.game_id;
            // Bob's turn ends the game: his last state goes with the outcome, with no commit or message of it before.
            BangGameState state = bob.Connection.DeseralizeData<BangGameState>(alice.Persistence.CurrentGameDetails.configuration.data);
            state.Events.Add(new StartOfTurnEvent(2));
            state.Events.Add(new GameOverEvent(2, GameOverType.Outlaw, 0));

            bob.Connection.GameOverRequest(gameId, new List<Tuple<int, int>> { Tuple.Create(2, 2), Tuple.Create(1, 1) }, state, false);

            Assert.True(WaitFor(() => logic.State == BangStates.GameOutcome));
            // Bob's last state came with the outcome: all its events are here.
            Assert.Equal(state.Events.Count, logic.GameState.Events.Count);
            Assert.Equal(GameStatus.OVER, ((StatusReport)alice.Persistence.CurrentGameDetails).status);
            logic.Dispose();
            alice.Lobby.Dispose();
        }

        /// <summary>The network of this device goes: its link breaks (neither end closed it), and the server stays out of reach
        /// until the returned action brings it back.</summary>
        private static Action NetworkGone(ServerConnection connection)
        {
            string address = connection.ServerAddress;
            // Reconnects go to a free port, so they fail until the returned action puts the
            // address back.
            connection.ServerAddress = "127.0.0.1:" + FreePort();
            // The transport's private _client field, read by reflection: a rename of that field
            // breaks this.
            var link = (TcpClient)typeof(TcpServerTransport).GetField("_client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection.Transport);
            // Shut down both ways, not closed, so the link breaks with neither end closing it.
            link.Client.Shutdown(SocketShutdown.Both);
            return () => connection.ServerAddress = address;
        }

        [Fact]
        public void GameOverOfTheOtherPlayerWhileThisDeviceIsAwayShowsTheOutcomeOnceItIsBack()
        {
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out Client bob);
            long gameId = alice.Persistence.CurrentGameDetails.game_id;
            // In the game view, the scene's AuthenticationView alone follows the link of this device.
            alice.Lobby.Dispose();
            alice.Authentication.Dispose();
            Action networkBack = NetworkGone(alice.Connection);
            // The link is down before Bob ends the game.
            Assert.True(WaitFor(() => !alice.Connection.IsConnected));
            // Meanwhile Bob's turn ends the game.
            BangGameState state = bob.Connection.DeseralizeData<BangGameState>(alice.Persistence.CurrentGameDetails.configuration.data);
            state.Events.Add(new StartOfTurnEvent(2));
            state.Events.Add(new GameOverEvent(2, GameOverType.Outlaw, 0));
            StatusReport report = null;
            bob.Connection.GameStatusReportEvent += r => report = r;
            bob.Connection.GameOverRequest(gameId, new List<Tuple<int, int>> { Tuple.Create(2, 2), Tuple.Create(1, 1) }, state, false);
            // WhatsNewPussycat brings Bob the report awaited below.
            bob.Connection.WhatsNewPussycat(gameId);
            // The server has the game over before this device is back.
            Assert.True(WaitFor(() => report != null && report.status == GameStatus.OVER));

            networkBack();

            // The first report after the reconnection brings the events missed here and the game over.
            Assert.True(WaitFor(() => logic.State == BangStates.GameOutcome), "outcome shown");
            Assert.Equal(state.Events.Count, logic.GameState.Events.Count);
            logic.Dispose();
        }

        [Fact]
        public void ForfeitTakesThePlayerOutAndEndsATwoPlayerGameForTheOther()
        {
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out Client bob);
            PlayerTimeoutRequest forfeit = null;
            StatusReport report = null;
            bob.Connection.PlayerTimeoutEvent += t => forfeit = t;
            bob.Connection.GameStatusReportEvent += r => report = r;

            // Alice forfeits from this device.
            logic.Forfeit();

            Assert.True(WaitFor(() => forfeit != null));
            // The report is asked for once the forfeit was seen.
            bob.Connection.WhatsNewPussycat(alice.Persistence.CurrentGameDetails.game_id);
            Assert.True(WaitFor(() => report != null && report.status == GameStatus.OVER));
            // Alice's player id is 1.
            Assert.Equal(1, forfeit.player_id);
            Assert.Equal(PlayerTimeoutRequest.PlayerStatus.FORFEIT, forfeit.status);
            // The forfeited seat is reported as a bot's.
            Assert.True(report.players.Single(p => p.id == 1).is_bot);
            logic.Dispose();
            alice.Lobby.Dispose();
        }

        [Fact]
        public void ForfeitedSeatIsPlayedByTheComputerOnTheDeviceOfTheFirstPlayerStillIn()
        {
            // Three players, so the game goes on after Bob forfeits.
            BangDistantGameplayLogic logic = BobsTurnOnThisDevice(out Client alice, out Client bob, 3);
            long gameId = alice.Persistence.CurrentGameDetails.game_id;
            GameView view = (GameView)GameViewManager.GameView;
            StatusReport report = null;
            bob.Connection.GameStatusReportEvent += r => report = r;

            // Bob leaves the game at his turn: Alice's device plays his seat, Alice tapping the turn popups away.
            bob.Connection.GameForfeitRequest(gameId);

            // The loop only taps popups away: the computer plays Bob's seat.
            Assert.True(WaitFor(() =>
            {
                if (view.ui.MessagePopup.Visibility == Visibility.Visible) view.StartTurn();
                return logic.GameState.Events.Exists(e => e is TurnEndedEvent && e.PlayerLocalID == 2);
            }));
            // Seat 2 is now the computer's.
            Assert.IsType<RobotPlayerSeat>(logic.GameState.PlayerSeats.Single(s => s.LocalId == 2));
            bob.Connection.WhatsNewPussycat(gameId);
            Assert.True(WaitFor(() => report != null && report.players.Single(p => p.id == 2).is_bot));
            // The computer's turn end for seat 2 reached the server's state.
            Assert.Contains(bob.Connection.DeseralizeData<BangGameState>(report.configuration.data).Events, e => e is TurnEndedEvent && e.PlayerLocalID == 2);
            logic.Dispose();
            alice.Lobby.Dispose();
        }

        [Fact]
        public void LostServerDisconnectsTheClient()
        {
            Client alice = SignIn("Alice");
            bool? manually = null;
            alice.Connection.DisconnectedFromServerEvent += m => manually = m;

            // The server goes away with no close from the client.
            _server.Stop();

            Assert.True(WaitFor(() => manually != null));
            // False: the client did not disconnect on its own.
            Assert.False(manually.Value);
            Assert.False(alice.Connection.IsConnected);
        }
    }
}
