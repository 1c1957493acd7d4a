// Unity's part for online play: what the 2_Saloon scene sets on its online panels (their navigation, player slots,
// game item prefab, the configuration popup's durations, the buttons' listeners), the AuthenticationView that the
// saloon and game scenes hold to follow the server connection, the main menu's account popups, and the side panel's
// Lobby and Chat tabs.
using System.Linq;
using Assets.Code.View;
using RentaBex.AccountManagement.Samples.Views;
using RentaBex.Common.Plugin.UI;
using RentaBex.WelviNor.Samples.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace Bang.Example
{
    public static class OnlineScene
    {
        public static void Saloon(SaloonView saloon)
        {
            OnlineGamePanel online = saloon.ui.OnlineGamePanel;
            OnlineCreateGamePanel create = saloon.ui.OnlineCreateGamePanel;
            OnlineWaitingPlayersPanel waiting = saloon.ui.OnlineWaitingPlayersPanel;
            online.PanelNext = create;
            create.PanelNext = waiting;
            create.IsOnline = true;
            waiting.IsOnline = true;

            // The game item prefab: a template outside the lists, copied for each game listed.
            GameItemUI item = online.PrefabGameItemUI = Scenes.Child<GameItemUI>(online.transform, "PrefabGameItemUI");
            item.gameObject.SetActive(false);
            item.ui.LaunchButton.Pressed.AddListener(item.LoadGame);
            item.ui.ShowOpenedGameButton.Pressed.AddListener(item.ShowOpenedGame);
            item.ui.AcceptButton.Pressed.AddListener(item.AcceptInvitation);
            item.ui.RejectButton.Pressed.AddListener(item.DeclineInvitation);
            Scenes.Button(online, "BackButton", online.ShowPrevious);
            Scenes.Button(online, "NewGameButton", online.ShowNext);
            Scenes.Button(create, "BackButton", create.ShowPrevious);
            PasswordPopup password = saloon.ui.PasswordPopup;
            Scenes.Buttons(password, password.Validate, password.Close);

            create.ui.AddSlot.Pressed.AddListener(create.AddEmptySlot);
            create.ui.CreateGameButton.Pressed.AddListener(create.CreateGame);
            Scenes.Button(create, "GameConfigurationButton", create.ShowGameConfigurationPopup);
            GameConfigurationPopup configuration = create.ui.GameConfigurationPopup;
            configuration.DurationsInMinutes = new[] { 5, 15, 30, 60, 180, 720, 1440 };
            configuration.ui.DurationSlider.onValueChanged.AddListener(configuration.OnGameDurationChange);
            Scenes.Buttons(configuration, configuration.Validate, configuration.Close);
            waiting.ui.LeaveButton.Pressed.AddListener(waiting.ShowPrevious);

            PlayerSlotUI[] slots = Slots(create);
            create.uiPanel.LocalPlayerSlotUI = slots[0];
            create.uiPanel.LocalPlayerSlotUI.IsMainPlayer = true;
            create.uiPanel.LocalPlayerSlotUI.Visibility = Visibility.Visible;
            create.uiPanel.PlayerSlotUICache = slots.Skip(1).ToList();
            waiting.uiPanel.PlayerSlotUICache = Slots(waiting).ToList();

            AuthenticationView authentication = Authentication();
            authentication.CantReconnect = saloon.CantReconnnect;
            authentication.CancelReconnection = saloon.CantReconnnect;
        }

        public static void Game(GameView view)
        {
            AuthenticationView authentication = Authentication();
            authentication.Disconnected = view.Disconnected;
            authentication.Reconnected = view.Reconnected;
            authentication.CantReconnect = view.CantReconnectOrCancelReconnection;
            authentication.CancelReconnection = view.CantReconnectOrCancelReconnection;
        }

        private static AuthenticationView Authentication()
        {
            var authentication = new GameObject("AuthenticationView").AddComponent<AuthenticationView>();
            authentication.ui.MessagePopup = Scenes.Child<Popup>(authentication.transform, "MessagePopup");
            Scenes.Buttons(authentication.ui.MessagePopup);
            return authentication;
        }

        /// <summary>The main menu's account popups: their validate and cancel buttons, the password popup's reset link.</summary>
        public static void Accounts(AccountManagementView view)
        {
            AccountManagementView.UI popups = view.ui;
            Scenes.Buttons(popups.DoYouHaveAnAccountPopup, view.DoYouHaveAnAccount_Yes, view.DoYouHaveAnAccount_No);
            Scenes.Buttons(popups.LoginPopup, view.Login_Ok, view.Login_Cancel);
            Scenes.Buttons(popups.EnterPasswordPopup, view.EnterPassword_Ok, view.EnterPassword_Cancel);
            Scenes.Button(popups.EnterPasswordPopup, "ResetPasswordButton", view.EnterPassword_ResetPassword);
            Scenes.Buttons(popups.WelcomePopup, view.Welcome_SignUP, view.Welcome_Cancel);
            Scenes.Buttons(popups.ChooseALoginNamePopup, view.ChooseALogin_OK, view.ChooseALogin_Skip);
            // The login typed is looked up: a free one turns the validate button on.
            popups.ChooseALoginNamePopup.uiPopupChooseALogin.Login.onValueChanged.AddListener(view.ChooseALogin_OnInputChange);
            // Typing in a field hides the error shown.
            popups.LoginPopup.uiPopupInputField.InputField.onValueChanged.AddListener(view.Login_OnInputChange);
            popups.EnterPasswordPopup.uiPopupInputField.InputField.onValueChanged.AddListener(view.EnterPassword_OnInputChange);
            popups.WelcomePopup.uiPopupWelcome.Email.onValueChanged.AddListener(text => view.Welcome_HideErrorMessage());
            popups.ChooseALoginNamePopup.uiPopupChooseALogin.Login.onValueChanged.AddListener(text => view.ChooseALogin_HideErrorMessage());
            popups.ChooseALoginNamePopup.uiPopupChooseALogin.Password.onValueChanged.AddListener(text => view.ChooseALogin_HideErrorMessage());
            Scenes.Buttons(popups.PopupMessage);
        }

        /// <summary>The side panel's online tabs: the players in the lobby, and the lobby chat (read when its tab opens).</summary>
        public static void SidePanel(SidePanelView.UI tabs)
        {
            tabs.LobbyTab.ui.SidePanel = Scenes.Child<SidePanel>(tabs.LobbyTab.transform, "LobbySidePanel");
            Players(Scenes.Child<LobbyPlayersView>(tabs.LobbyTab.ui.SidePanel.transform, "LobbyPlayersView"));
            SidePanel chatPanel = tabs.ChatTab.ui.SidePanel = Scenes.Child<SidePanel>(tabs.ChatTab.transform, "ChatSidePanel");
            ChatView chat = Scenes.Child<ChatView>(chatPanel.transform, "ChatView");
            Chat(chat);
            chatPanel.OnExpand.AddListener(chat.Show);
            chatPanel.OnCollapse.AddListener(chat.Hide);
        }

        /// <summary>The players list: its tabs (online, friends, ignored) in one group, the items' list, the item prefab.</summary>
        public static void Players(LobbyPlayersView players)
        {
            LobbyPlayersView.UI ui = players.ui;
            ui.PlayersTab.isOn = true;
            TabToggle ignoredTab = Scenes.Child<TabToggle>(players.transform, "IgnoredTab");
            ToggleGroup group = players.gameObject.AddComponent<ToggleGroup>();
            ui.PlayersTab.group = ui.FriendsTab.group = ignoredTab.group = group;
            ui.PlayersTab.onValueChanged.AddListener(players.ShowPlayersOnline);
            ui.FriendsTab.onValueChanged.AddListener(players.ShowPlayersFriends);
            ignoredTab.onValueChanged.AddListener(players.ShowPlayersIgnored);
            ui.PlayerLobbyItemsParent.content = Content(ui.PlayerLobbyItemsParent);
            players.PlayerLobbyItemPrefab = Scenes.Child<PlayerLobbyItem>(players.transform, "PlayerLobbyItemPrefab");
            var buttons = players.PlayerLobbyItemPrefab.gameObject.AddComponent<PlayerLobbyItemButtons>();
            buttons.BuddyButton.Pressed.AddListener(buttons.AddToBuddyList);
            buttons.IgnoreButton.Pressed.AddListener(buttons.AddToIgnoreList);
            buttons.RemoveButton.Pressed.AddListener(buttons.Remove);
            players.PlayerLobbyItemPrefab.gameObject.SetActive(false);
        }

        /// <summary>The lobby chat: the lines' list; the end of the field's edit sends the line.</summary>
        public static void Chat(ChatView chat)
        {
            chat.ui.ChatItemsParent.content = Content(chat.ui.ChatItemsParent);
            chat.ui.InputField.onEndEdit.AddListener(chat.ChatInput_OnEndEdit);
        }

        private static RectTransform Content(ScrollRect scroll)
        {
            var content = (RectTransform)new GameObject("Content").transform;
            content.SetParent(scroll.transform, false);
            return content;
        }

        /// <summary>The panel's list of player slots (a scroll view's content).</summary>
        private static PlayerSlotUI[] Slots(PlayerSlotsGamePanel panel)
        {
            var scroll = Scenes.Child<ScrollRect>(panel.transform, "PlayerSlots");
            scroll.content = Content(scroll);
            return Enumerable.Range(0, Scenes.MaxPlayers).Select(i => Scenes.Slot(scroll.content, "PlayerSlot" + i)).ToArray();
        }

        /// <summary>The players list item prefab's buttons: the item's player to the buddy list, to the ignore list, or off the list shown.</summary>
        public class PlayerLobbyItemButtons : MonoBehaviour
        {
            public ButtonExtended BuddyButton, IgnoreButton, RemoveButton;

            private int Player => GetComponent<PlayerLobbyItem>().Player.w_w_w_id;

            public void AddToBuddyList() => LobbyPlayersView.Instance.AddToBuddyList(Player);

            public void AddToIgnoreList() => LobbyPlayersView.Instance.AddToIgnoreList(Player);

            public void Remove()
            {
                if (LobbyPlayersView.Instance.GetBuddyStatus(Player) == BuddyStatus.Ignored)
                    LobbyPlayersView.Instance.RemoveFromIgnoreList(Player);
                else
                    LobbyPlayersView.Instance.RemoveFromBuddyList(Player);
            }
        }
    }
}
