/*
 * Drives the account, chat and lobby screens through their popups and buttons, as a user would,
 * against an AccountService that records the e-mails it sends and an AsyncGameServer, both started
 * for each test. The constructor aims the shared NordadexNetManager singleton's REST address and
 * server connection at them. Dispose clears what the tests leave on shared state: the logics they
 * made, the connection transports, the servers and EngineLoop.FrameTime. The helpers run in a
 * fixed order: StartAccountManagement builds the view, SignUp creates the account and
 * EnterLoginAndPassword signs in to it, so a sign-in only succeeds after the matching SignUp. A
 * lost link is played by stopping the game server and starting a new one on the same port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Model.Persistence;
using Assets.Code.View;
using Bang.Example;
using GameServer;
using RentaBex.AccountManagement.Samples.UI;
using RentaBex.AccountManagement.Samples.Views;
using RentaBex.Common.Plugin.UI;
using RentaBex.Bang.Logic;
using RentaBex.WelviNor.Plugin.Manager;
using RentaBex.WelviNor.Plugin.Network;
using RentaBex.WelviNor.Samples.Data.Sketch;
using RentaBex.WelviNor.Samples.Logic;
using SignInService;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bang.Tests
{
    /// <summary>
    /// Accounts through AccountManagementView and its popups, against the sign-in service stand-in and the game server
    /// stand-in, each on a free loopback port.
    /// </summary>
    public class AccountTests : GameTest, IDisposable
    {
        /// <summary>
        /// The tests read its Mails list by index in the order the mails were sent: 0 is the
        /// sign-up confirmation and 1 the password reset. xUnit builds a new instance of this class
        /// for each test, so the list starts empty every time.
        /// </summary>
        private readonly AccountService _service = new AccountService(FreePort());

        /// <summary>
        /// Its Port is read only after Start, both for the addresses and for the tests that stop
        /// this server and listen again on the same number.
        /// </summary>
        private readonly AsyncGameServer _server = new AsyncGameServer(0);

        /// <summary>
        /// Connections of the extra players made by OtherPlayer; Dispose sets their Transport to
        /// null along with the shared connection's.
        /// </summary>
        private readonly List<ServerConnection> _otherConnections = new List<ServerConnection>();

        /// <summary>
        /// Every AuthenticationLogic that SignInPlayer made. The lobby test disposes them early,
        /// Dispose again at the end, so none keeps reacting to a connection after its test.
        /// </summary>
        private readonly List<AuthenticationLogic> _authentications = new List<AuthenticationLogic>();

        /// <summary>
        /// Set only by the tests that stop _server and listen again on its port; it stays null
        /// otherwise, hence the null check in Dispose.
        /// </summary>
        private AsyncGameServer _restartedServer;

        /// <summary>
        /// Both servers start before their addresses are handed out, because _server.Port is read
        /// from the started server.
        /// </summary>
        public AccountTests()
        {
            _service.Start();
            _server.Start();
            NordadexNetManager.Instance.RestAPI.BaseAddress = _service.BaseAddress;
            NordadexNetManager.Instance.ServerConnection.ServerAddress = "127.0.0.1:" + _server.Port;
            // Each test gets a PopupManager before any view is built; the refresh-token test makes
            // another one after EngineLoop.Reset.
            new GameObject("PopupManager").AddComponent<PopupManager>();
            // The views stand alone here: the main menu loads no scene of another test's table.
            SceneManager.SceneTable.Clear();
        }

        /// <summary>
        /// The logics are disposed before the transports are cleared, and the frame time changed by
        /// LostConnectionIsWonBackThenGivenUp is set back to 1/30 s for the next test.
        /// </summary>
        public void Dispose()
        {
            // The logics the tests made stop watching the shared connection, as the views that own them would.
            _authentications.ForEach(authentication => authentication.Dispose());
            NordadexNetManager.Instance.ServerConnection.Transport = null;
            _otherConnections.ForEach(connection => connection.Transport = null);
            _server.Stop();
            _restartedServer?.Stop();
            EngineLoop.FrameTime = 1f / 30f;
            _service.Dispose();
        }

        /// <summary>
        /// Any Visibility other than Hidden counts as shown.
        /// </summary>
        private static bool Shown(Popup popup)
        {
            return popup.Visibility != Visibility.Hidden;
        }

        private static T NewPopup<T>(string name) where T : Popup
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>The user's press on a popup's validate button, or its cancel button.</summary>
        private static void Press(Popup popup, bool validate = true)
        {
            // Start.Press gives a bool, and the test fails here if the press was not made.
            Assert.True(Start.Press(popup, validate));
        }

        /// <summary>The view with its six popups and their buttons, as its scene holds them (blank references would give one popup of a kind).</summary>
        private static AccountManagementView StartAccountManagement()
        {
            AccountManagementView view = new GameObject("AccountManagementView").AddComponent<AccountManagementView>();
            view.ui = new AccountManagementView.UI
            {
                DoYouHaveAnAccountPopup = NewPopup<Popup>("DoYouHaveAnAccountPopup"),
                LoginPopup = NewPopup<PopupInputField>("LoginPopup"),
                EnterPasswordPopup = NewPopup<PopupInputField>("EnterPasswordPopup"),
                ChooseALoginNamePopup = NewPopup<PopupChooseALogin>("ChooseALoginNamePopup"),
                WelcomePopup = NewPopup<PopupWelcome>("WelcomePopup"),
                PopupMessage = NewPopup<Popup>("PopupMessage"),
            };
            // OnlineScene.Accounts takes the view after its popups are set, and one frame is run
            // before the view is handed back, as StartMainMenu does.
            OnlineScene.Accounts(view);
            EngineLoop.Frame();
            return view;
        }

        /// <summary>Creates an account through the Welcome and Choose-a-login popups; the view shows the confirmation e-mail sent.</summary>
        private void SignUp(AccountManagementView view, string email, string login, string password)
        {
            // Answering No to DoYouHaveAnAccount leads to the Welcome popup, where the e-mail is
            // typed.
            view.ShowAccountManagement();
            Assert.True(WaitFor(() => Shown(view.ui.DoYouHaveAnAccountPopup)));
            Press(view.ui.DoYouHaveAnAccountPopup, false);
            view.ui.WelcomePopup.uiPopupWelcome.Email.text = email;
            Press(view.ui.WelcomePopup);
            Assert.True(WaitFor(() => Shown(view.ui.ChooseALoginNamePopup)));
            view.ui.ChooseALoginNamePopup.uiPopupChooseALogin.Login.text = login;
            view.ui.ChooseALoginNamePopup.uiPopupChooseALogin.Password.text = password;
            // The login typed is free: the validate button turns on.
            Assert.True(WaitFor(() => view.ui.ChooseALoginNamePopup.uiStandard.ValidateButton.interactable));
            Press(view.ui.ChooseALoginNamePopup);
            Assert.True(WaitFor(() => view.ui.PopupMessage.uiStandard.MessageText.text == I2.Loc.ScriptLocalization.Account.ACCOUNT_CONFIRMATION_EMAIL_SENT));
            // Validating the message closes it, so the next helper starts from the account view
            // again.
            Press(view.ui.PopupMessage);
        }

        /// <summary>Opens the sign-in popups and gives the login (or e-mail) and the password.</summary>
        private void EnterLoginAndPassword(AccountManagementView view, string login, string password)
        {
            // Answering Yes leads to the login popup. The helper waits for no outcome: each caller
            // checks success or the error shown itself.
            view.ShowAccountManagement();
            Assert.True(WaitFor(() => Shown(view.ui.DoYouHaveAnAccountPopup)));
            Press(view.ui.DoYouHaveAnAccountPopup);
            view.ui.LoginPopup.uiPopupInputField.InputField.text = login;
            Press(view.ui.LoginPopup);
            Assert.True(WaitFor(() => Shown(view.ui.EnterPasswordPopup)));
            view.ui.EnterPasswordPopup.uiPopupInputField.InputField.text = password;
            Press(view.ui.EnterPasswordPopup);
        }

        /// <summary>The main menu and its side panel, which follow the account events.</summary>
        private static MainMenuView StartMainMenu()
        {
            // SidePanelView sits under a parent object named SidePanel; SidePanelView.Instance is
            // read later in SignUpThenSignIn.
            GameObject sidePanel = new GameObject("SidePanelView");
            sidePanel.transform.SetParent(new GameObject("SidePanel").transform);
            sidePanel.AddComponent<SidePanelView>();
            MainMenuView mainMenu = new GameObject("MainMenuView").AddComponent<MainMenuView>();
            EngineLoop.Frame();
            return mainMenu;
        }

        /// <summary>A player signed in to the game server under a name (as a debug account is), on its own connection.</summary>
        private void SignInPlayer(string name, ServerConnection connection, BangPersistence persistence)
        {
            AuthenticationLogic authentication = new AuthenticationLogic(connection, persistence);
            _authentications.Add(authentication);
            // AuthenticateUser runs from ConnectedToServerEvent with an empty password, so the
            // handler must be attached before Connect. The order is Init, then Connect.
            authentication.ConnectedToServerEvent += () => authentication.AuthenticateUser(name, string.Empty);
            authentication.Init();
            authentication.Connect();
            // Success is read from the given persistence, not the global one, so the same helper
            // serves the main player and the others.
            Assert.True(WaitFor(() => persistence.ConnectedPlayer != null), name + " signed in");
        }

        /// <summary>A second player, on a connection of its own.</summary>
        private ServerConnection OtherPlayer(string name, out BangPersistence persistence)
        {
            // Each other player gets a ServerConnection of its own to the same server and its own
            // BangPersistence, so its state never mixes with PersistenceManager.Persistence.
            ServerConnection connection = new ServerConnection { ServerAddress = "127.0.0.1:" + _server.Port };
            _otherConnections.Add(connection);
            persistence = new BangPersistence();
            SignInPlayer(name, connection, persistence);
            return connection;
        }

        [Fact]
        public void SignUpThenSignIn()
        {
            AccountManagementView view = StartAccountManagement();
            MainMenuView mainMenu = StartMainMenu();
            com.zenmerix.Player authenticated = null;
            view.AuthenticatedEvent += player => authenticated = player;
            // The multiplayer button starts off and turns on only after the sign-in.
            Assert.False(mainMenu.ui.MultiplayerButton.interactable);

            SignUp(view, "ann@example.org", "Ann", "secret");
            Assert.Equal("confirmation", _service.Mails[0].Kind);
            Assert.Equal("ann@example.org", _service.Mails[0].To);

            // The login "Ann", not the e-mail, is used here; the wrong-password test signs in with
            // the address.
            EnterLoginAndPassword(view, "Ann", "secret");

            Assert.True(WaitFor(() => authenticated != null && mainMenu.ui.MultiplayerButton.interactable));
            Assert.Equal("Ann", authenticated.name);
            // The player from AuthenticatedEvent is the very object stored as the connected
            // player.
            Assert.Same(authenticated, PersistenceManager.Persistence.ConnectedPlayer);
            Assert.True(SidePanelView.Instance.ui.ProfileTab.ui.Button.interactable);
            Assert.Equal(I2.Loc.ScriptLocalization.Account.ACCOUNT_SUCCESSFULLY_LOGGED, view.ui.PopupMessage.uiStandard.MessageText.text);
        }

        [Fact]
        public void WrongPasswordAndUnknownLoginAreRefusedWithTheViewsMessages()
        {
            AccountManagementView view = StartAccountManagement();
            string authenticationError = null;
            view.AuthenticationErrorEvent += (message, fromAutoLogin) => authenticationError = message;
            SignUp(view, "ann@example.org", "Ann", "secret");

            // The e-mail is given as the login, so the account is found by its address and only
            // the password is refused.
            EnterLoginAndPassword(view, "ann@example.org", "wrong");

            string wrongPassword = I2.Loc.ScriptLocalization.Get("Account/ACCOUNT_ERROR_WRONG_PASSWORD");
            Assert.True(WaitFor(() => authenticationError != null));
            Assert.Equal(wrongPassword, authenticationError);
            Assert.Equal(wrongPassword, view.ui.EnterPasswordPopup.uiPopupInputField.ErrorMessage.text);
            Assert.True(view.ui.EnterPasswordPopup.uiPopupInputField.ErrorMessage.gameObject.activeSelf);
            // A refused sign-in stores nothing: no connected player and no refresh token.
            Assert.Null(PersistenceManager.Persistence.ConnectedPlayer);
            Assert.True(string.IsNullOrEmpty(PersistenceManager.Persistence.Settings.RefreshToken));

            // Forgotten password: the reset e-mail goes to the account's address.
            Assert.True(Start.Press(view.ui.EnterPasswordPopup.transform.Find("ResetPasswordButton").GetComponent<ButtonExtended>()));
            Assert.True(WaitFor(() => view.ui.PopupMessage.uiStandard.MessageText.text == I2.Loc.ScriptLocalization.Account.ACCOUNT_RETRIEVE_EMAIL_SENT));
            // Index 1 because the confirmation from SignUp is mail 0.
            Assert.Equal("password_reset", _service.Mails[1].Kind);
            Assert.Equal("ann@example.org", _service.Mails[1].To);

            // Back to the password, then to the login.
            Assert.True(WaitFor(() => !Shown(view.ui.EnterPasswordPopup)));
            Press(view.ui.PopupMessage);
            // Cancelling the password popup goes back to the login popup, where an unknown login
            // is refused with its own message.
            Press(view.ui.EnterPasswordPopup, false);
            view.ui.LoginPopup.uiPopupInputField.InputField.text = "Nobody";
            Press(view.ui.LoginPopup);
            Assert.True(WaitFor(() => view.ui.LoginPopup.uiPopupInputField.ErrorMessage.gameObject.activeSelf));
            Assert.Equal(I2.Loc.ScriptLocalization.Account.ACCOUNT_LOGIN_OR_EMAIL_NOT_FOUND, view.ui.LoginPopup.uiPopupInputField.ErrorMessage.text);
        }

        [Fact]
        public void UnreachableSignInServiceShowsNoNetwork()
        {
            AccountManagementView view = StartAccountManagement();
            // A host that this machine does not find on the network (a reserved name that never resolves).
            NordadexNetManager.Instance.RestAPI.BaseAddress = "http://nohost.invalid:" + FreePort();

            view.ShowAccountManagement();

            Assert.True(WaitFor(() => view.ui.PopupMessage.uiStandard.MessageText.text == I2.Loc.ScriptLocalization.Account.ACCOUNT_NO_NETWORK));
            // With the service out of reach, the question popup never opens and only the
            // no-network message is shown.
            Assert.False(Shown(view.ui.DoYouHaveAnAccountPopup));
        }

        [Fact]
        public void SavedRefreshTokenSignsInAgainAtTheNextStartOnceTheGameServerListens()
        {
            AccountManagementView view = StartAccountManagement();
            MainMenuView mainMenu = StartMainMenu();
            // Sign-up without choosing a login: the service makes one from the address.
            view.ShowAccountManagement();
            Assert.True(WaitFor(() => Shown(view.ui.DoYouHaveAnAccountPopup)));
            Press(view.ui.DoYouHaveAnAccountPopup, false);
            view.ui.WelcomePopup.uiPopupWelcome.Email.text = "bob@example.org";
            Press(view.ui.WelcomePopup);
            Assert.True(WaitFor(() => Shown(view.ui.ChooseALoginNamePopup)));
            view.ui.ChooseALoginNamePopup.uiPopupChooseALogin.Password.text = "secret";
            Press(view.ui.ChooseALoginNamePopup, false);
            Assert.True(WaitFor(() => view.ui.PopupMessage.uiStandard.MessageText.text == I2.Loc.ScriptLocalization.Account.ACCOUNT_CONFIRMATION_EMAIL_SENT));
            Press(view.ui.PopupMessage);
            EnterLoginAndPassword(view, "bob@example.org", "secret");
            Assert.True(WaitFor(() => mainMenu.ui.MultiplayerButton.interactable));
            Assert.Equal("bob", PersistenceManager.Persistence.ConnectedPlayer.name);
            Press(view.ui.PopupMessage);
            Assert.True(WaitFor(() => !Shown(view.ui.PopupMessage)));

            // Sign out: the account view asks first.
            view.ShowAccountManagement();
            // Opening the account view while signed in asks whether to sign out, and validating
            // that question signs out.
            Assert.Equal(I2.Loc.ScriptLocalization.Account.ACCOUNT_WANT_TO_BE_DISCONNECTED, view.ui.PopupMessage.uiStandard.MessageText.text);
            Press(view.ui.PopupMessage);
            Assert.True(WaitFor(() => !mainMenu.ui.MultiplayerButton.interactable));
            Assert.Null(PersistenceManager.Persistence.ConnectedPlayer);
            // Signing out also closes the game server connection.
            Assert.False(NordadexNetManager.Instance.ServerConnection.IsConnected);

            // The next start, before the game server listens: a new player whose settings (and the refresh token in
            // them) come from the disk.
            int port = _server.Port;
            _server.Stop();
            // A fresh persistence, engine loop, PopupManager and views play the next start of the
            // game.
            PersistenceManager.Persistence = new BangPersistence();
            EngineLoop.Reset();
            new GameObject("PopupManager").AddComponent<PopupManager>();
            view = StartAccountManagement();
            mainMenu = StartMainMenu();
            // Thirty frames 5 ms apart, at least 150 ms of sleeping, give the automatic sign-in
            // time to try while nothing listens; the assertion after the loop checks it is not
            // connected.
            for (int frame = 0; frame < 30; frame++)
            {
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(5);
            }
            Assert.False(NordadexNetManager.Instance.ServerConnection.IsConnected);
            _restartedServer = new AsyncGameServer(port);
            _restartedServer.Start();

            // Once a server listens on the old port, the automatic sign-in gets through without
            // any popup being pressed.
            Assert.True(WaitFor(() => mainMenu.ui.MultiplayerButton.interactable));
            Assert.Equal("bob", PersistenceManager.Persistence.ConnectedPlayer.name);
        }

        [Fact]
        public void LostConnectionIsWonBackThenGivenUp()
        {
            AccountManagementView view = StartAccountManagement();
            SignUp(view, "ann@example.org", "Ann", "secret");
            EnterLoginAndPassword(view, "Ann", "secret");
            Assert.True(WaitFor(() => PersistenceManager.Persistence.ConnectedPlayer != null));
            // To the saloon: the main menu and its account view are gone, the saloon's AuthenticationView watches the connection.
            UnityEngine.Object.Destroy(view.gameObject);
            AuthenticationView authentication = new GameObject("AuthenticationView").AddComponent<AuthenticationView>();
            authentication.ui.MessagePopup = NewPopup<Popup>("MessagePopup");
            int disconnected = 0, reconnected = 0, gaveUp = 0;
            authentication.Disconnected = () => disconnected++;
            authentication.Reconnected = () => reconnected++;
            authentication.CantReconnect = () => gaveUp++;
            EngineLoop.Frame();
            int port = _server.Port;

            _server.Stop();

            // One loss of the link gives one Disconnected call and the disconnected message.
            Assert.True(WaitFor(() => disconnected == 1));
            Assert.Equal(I2.Loc.ScriptLocalization.Script.YOU_ARE_DISCONNECTED, authentication.ui.MessagePopup.uiStandard.MessageText.text);
            _restartedServer = new AsyncGameServer(port);
            _restartedServer.Start();
            // Reconnecting without any press both calls Reconnected and hides the message popup.
            Assert.True(WaitFor(() => reconnected == 1 && !Shown(authentication.ui.MessagePopup)));
            Assert.Equal("Ann", PersistenceManager.Persistence.ConnectedPlayer.name);

            _restartedServer.Stop();
            // Thirty seconds of game time in fewer frames.
            EngineLoop.FrameTime = 0.25f;

            Assert.True(WaitFor(() => authentication.ui.MessagePopup.uiStandard.MessageText.text == I2.Loc.ScriptLocalization.Script.CANT_RECONNECT));
            // The second loss calls Disconnected again, so the count is 2 before the give-up
            // message is validated.
            Assert.Equal(2, disconnected);
            // Validate is called on the popup itself, not through a button press. Validating the
            // give-up message calls CantReconnect once and leaves the connection closed.
            authentication.ui.MessagePopup.Validate(true);
            Assert.Equal(1, gaveUp);
            Assert.False(NordadexNetManager.Instance.ServerConnection.IsConnected);
        }

        [Fact]
        public void LobbyAsksForNewsAgainWhenTheUserIsBackFromTheCreatePanelAfterTheLinkWasLostAndWonBack()
        {
            // Ann signs in on the shared connection, the one the saloon's views use.
            SignInPlayer("Ann", NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence);
            // Multiplayer: the sign-in's logic went with the main menu, the online saloon's AuthenticationView watches the link.
            _authentications.ForEach(authentication => authentication.Dispose());
            // With ShowOnlineSaloon set, the saloon opens on its online games panel.
            // Scenes.Register fills the scene table that the constructor cleared.
            PersistenceManager.Persistence.ShowOnlineSaloon = true;
            Scenes.Register();
            SceneManager.LoadScene(SaloonView.SceneName);
            Assert.True(WaitFor(() => SaloonView.Instance != null && SaloonView.Instance.ui.OnlineGamePanel.Visibility == Visibility.Visible));
            SaloonView.UI saloon = SaloonView.Instance.ui;
            // Each answer to the lobby's news requests refreshes its games in progress.
            int reports = 0;
            SaloonView.Instance.LobbyGameLogic.LobbyResumeGameListEvent += games => reports++;

            // A game of four created, then left: back in the create panel, the lobby asks for news again.
            Assert.True(Start.Press(saloon.OnlineGamePanel.transform.Find("NewGameButton").GetComponent<ButtonExtended>()));
            Assert.True(WaitFor(() => saloon.OnlineCreateGamePanel.Visibility == Visibility.Visible));
            // Three added slots, with the creator's own, make the game of four.
            for (int slot = 0; slot < 3; slot++)
            {
                Assert.True(Start.Press(saloon.OnlineCreateGamePanel.ui.AddSlot));
            }
            Assert.True(Start.Press(saloon.OnlineCreateGamePanel.ui.CreateGameButton));
            Assert.True(WaitFor(() => PersistenceManager.Persistence.CurrentGameDetails != null && saloon.OnlineWaitingPlayersPanel.Visibility == Visibility.Visible));
            Assert.True(Start.Press(saloon.OnlineWaitingPlayersPanel.ui.LeaveButton));
            Assert.True(WaitFor(() => saloon.OnlineCreateGamePanel.Visibility == Visibility.Visible));

            // The link is lost for longer than the lobby waits between two requests, then won back (the lobby asks once).
            int port = _server.Port, reportsBefore = reports;
            _server.Stop();
            Assert.True(WaitFor(() => Shown(AuthenticationView.Instance.ui.MessagePopup)));
            // Six seconds of game time is one more than the five seconds the lobby waits between
            // two requests, so at least one request falls while the link is down.
            float requestMissed = Time.time + 6f;
            Assert.True(WaitFor(() => Time.time > requestMissed));
            _restartedServer = new AsyncGameServer(port);
            _restartedServer.Start();
            Assert.True(WaitFor(() => !Shown(AuthenticationView.Instance.ui.MessagePopup) && reports > reportsBefore));

            // Back: the lobby asks as it shows, then again every five seconds.
            reportsBefore = reports;
            Assert.True(Start.Press(saloon.OnlineCreateGamePanel.transform.Find("BackButton").GetComponent<ButtonExtended>()));
            // Three reports: one as the panel shows, then one after 5 s and one after 10 s.
            Assert.True(WaitFor(() => reports >= reportsBefore + 3));
        }

        [Fact]
        public void ChatLineSentByOnePlayerReachesAnother()
        {
            SignInPlayer("Ann", NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence);
            ChatView chat = new GameObject("ChatView").AddComponent<ChatView>();
            OnlineScene.Chat(chat);
            ServerConnection bobConnection = OtherPlayer("Bob", out BangPersistence bobPersistence);
            ChatLogic bobChat = new ChatLogic(bobConnection, bobPersistence);
            ChatEntry bobReceived = null;
            // Bob keeps only lines from Ann; a line from anyone else leaves bobReceived as it was,
            // so his own "Howdy" is not counted.
            bobChat.ClientChatEvent += entry => bobReceived = entry.PlayerName == "Ann" ? entry : bobReceived;
            bobChat.Init();

            bobChat.SendChatToLobby("Howdy");

            // Ann's chat view lists Bob's line.
            Assert.True(WaitFor(() => chat.ui.ChatItems.Count == 1));
            Assert.Equal("Bob", chat.ui.ChatItems[0].ui.PlayerName.text);
            Assert.Equal("Howdy", chat.ui.ChatItems[0].ui.Text.text);
            // Unread while the chat tab is closed, until it opens.
            Assert.True(chat.ui.ChatCountImage.gameObject.activeSelf);
            Assert.Equal("1", chat.ui.ChatCountText.text);
            chat.Show();
            Assert.False(chat.ui.ChatCountImage.gameObject.activeSelf);

            // The user types a line and ends the edit.
            chat.ui.InputField.text = "Hi Bob";
            // Invoking onEndEdit sends the typed line, as ending the edit by hand would; the field
            // is then emptied.
            chat.ui.InputField.onEndEdit.Invoke(chat.ui.InputField.text);

            Assert.True(WaitFor(() => bobReceived != null));
            Assert.Equal("Hi Bob", bobReceived.Text);
            Assert.Equal(string.Empty, chat.ui.InputField.text);
        }

        private static bool Listed(LobbyPlayersView players, string name)
        {
            // Only active items count: items of players who have gone are hidden, not removed, as
            // the Dan part of the last test shows.
            return players.ui.PlayerLobbyItems.Exists(item => item.ui.PlayerName.text == name && item.gameObject.activeSelf);
        }

        /// <summary>The players list as its tab holds it, Ann and the other players in the lobby.</summary>
        private static LobbyPlayersView PlayersInTheLobby(params ServerConnection[] others)
        {
            // The global managers, loaded at the start (the items' colours are the lobby resources').
            PersistenceManager.Init();
            LobbyPlayersView players = new GameObject("LobbyPlayersView").AddComponent<LobbyPlayersView>();
            OnlineScene.Players(players);
            // Ann enters the lobby on the shared connection, then each other player on its own.
            NordadexNetManager.Instance.ServerConnection.EnterLobbyRequest();
            Array.ForEach(others, connection => connection.EnterLobbyRequest());
            return players;
        }

        /// <summary>The user's press on a button of the listed player's item.</summary>
        private static void Press(LobbyPlayersView players, string name, Func<OnlineScene.PlayerLobbyItemButtons, ButtonExtended> button)
        {
            PlayerLobbyItem item = players.ui.PlayerLobbyItems.Find(i => i.ui.PlayerName.text == name && i.gameObject.activeSelf);
            Assert.True(Start.Press(button(item.GetComponent<OnlineScene.PlayerLobbyItemButtons>())));
        }

        [Fact]
        public void FriendAddedIsListed()
        {
            SignInPlayer("Ann", NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence);
            ServerConnection bobConnection = OtherPlayer("Bob", out BangPersistence bobPersistence);
            // Bob's id, taken from his own persistence, is the key for GetBuddyStatus.
            int bob = bobPersistence.ConnectedPlayer.w_w_w_id;
            LobbyPlayersView players = PlayersInTheLobby(bobConnection);
            Assert.True(WaitFor(() => Listed(players, "Bob")));

            Press(players, "Bob", buttons => buttons.BuddyButton);
            // The friends tab lists Bob only once the buddy request has gone through.
            players.ui.FriendsTab.isOn = true;

            Assert.True(WaitFor(() => Listed(players, "Bob")));
            Assert.Equal(BuddyStatus.Friend, players.GetBuddyStatus(bob));

            Press(players, "Bob", buttons => buttons.RemoveButton);
            // Removing a friend takes Bob off the friends tab; the players tab is then opened
            // again to reach his ignore button.
            Assert.True(WaitFor(() => !Listed(players, "Bob")));
            players.ui.PlayersTab.isOn = true;
            Press(players, "Bob", buttons => buttons.IgnoreButton);
            // The ignored players' tab is found by name under the view and turned on like the
            // other tabs.
            players.transform.Find("IgnoredTab").GetComponent<TabToggle>().isOn = true;
            Assert.True(WaitFor(() => Listed(players, "Bob")));
            Assert.Equal(BuddyStatus.Ignored, players.GetBuddyStatus(bob));
        }

        [Fact]
        public void PlayersWhoLeaveTheLobbyOrLoseTheLinkAreNoLongerListed()
        {
            SignInPlayer("Ann", NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence);
            ServerConnection bobConnection = OtherPlayer("Bob", out _);
            ServerConnection carlConnection = OtherPlayer("Carl", out _);
            LobbyPlayersView players = PlayersInTheLobby(bobConnection, carlConnection);
            Assert.True(WaitFor(() => Listed(players, "Bob") && Listed(players, "Carl")));

            // Bob leaves by request, while Carl's transport is cut, as when the link is lost; the
            // lobby stops listing both.
            bobConnection.ExitLobbyRequest();
            carlConnection.Transport = null;

            Assert.True(WaitFor(() => !Listed(players, "Bob") && !Listed(players, "Carl")));
            Assert.True(Listed(players, "Ann"));

            // Dan comes in: he takes a hidden item, and the list holds each item once.
            int items = players.ui.PlayerLobbyItems.Count;
            ServerConnection danConnection = OtherPlayer("Dan", out _);
            danConnection.EnterLobbyRequest();
            Assert.True(WaitFor(() => Listed(players, "Dan")));
            // Dan takes one of the hidden items, so the count of items stays the same, and
            // Distinct shows no item is listed twice.
            Assert.Equal(items, players.ui.PlayerLobbyItems.Count);
            Assert.Equal(players.ui.PlayerLobbyItems.Count, players.ui.PlayerLobbyItems.Distinct().Count());
        }
    }
}
