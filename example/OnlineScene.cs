// Unity's part for online play: what the 2_Saloon scene sets on its online panels (their navigation, player slots,
// game item prefab, the configuration popup's durations, the buttons' listeners) and the AuthenticationView that the
// saloon and game scenes hold to follow the server connection.
using System.Linq;
using Assets.Code.View;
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
            online.PrefabGameItemUI = Scenes.Child<GameItemUI>(online.transform, "PrefabGameItemUI");
            online.PrefabGameItemUI.gameObject.SetActive(false);

            create.ui.AddSlot.Pressed.AddListener(create.AddEmptySlot);
            create.ui.CreateGameButton.Pressed.AddListener(create.CreateGame);
            create.ui.GameConfigurationPopup.DurationsInMinutes = new[] { 5, 15, 30, 60, 180, 720, 1440 };
            waiting.ui.LeaveButton.Pressed.AddListener(waiting.ShowPrevious);

            PlayerSlotUI[] slots = Slots(create);
            create.uiPanel.LocalPlayerSlotUI = slots[0];
            create.uiPanel.LocalPlayerSlotUI.IsMainPlayer = true;
            create.uiPanel.LocalPlayerSlotUI.Visibility = Visibility.Visible;
            create.uiPanel.PlayerSlotUICache = slots.Skip(1).ToList();
            waiting.uiPanel.PlayerSlotUICache = Slots(waiting).ToList();

            Authentication().CantReconnect = saloon.CantReconnnect;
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
            return authentication;
        }

        /// <summary>The panel's list of player slots (a scroll view's content).</summary>
        private static PlayerSlotUI[] Slots(PlayerSlotsGamePanel panel)
        {
            var scroll = Scenes.Child<ScrollRect>(panel.transform, "PlayerSlots");
            scroll.content = (RectTransform)new GameObject("Content").transform;
            scroll.content.SetParent(scroll.transform, false);
            return Enumerable.Range(0, Scenes.MaxPlayers).Select(i => Scenes.Slot(scroll.content, "PlayerSlot" + i)).ToArray();
        }
    }
}
