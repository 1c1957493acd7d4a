/*
 * Shows the lobby's online, friend or ignored players as a pooled list of PlayerLobbyItem views.
 * On enable it becomes the static Instance and creates its LobbyPlayersLogic once, subscribing to
 * that logic's refresh event. Tab handlers set the current filter and rebuild. The event rebuilds
 * with whatever filter is current. Rebuilding deactivates items whose player left the list, then
 * reuses an item with the same w_w_w_id, else an inactive item, else a new one. Buddy and ignore
 * calls are passed straight to the logic, which OnDestroy unsubscribes from and disposes.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Manager;
using RentaBex.WelviNor.Samples.Logic;
using com.zenmerix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RentaBex.Common.Plugin.UI;

namespace Assets.Code.View
{
    public class LobbyPlayersView : MonoBehaviour
    {
        public enum TypePlayerList
        {
            Online,
            Friends,
            Ignored
        }

        [Serializable]
        public class UI
        {
            [Header("Panels")] 
            public Transform PlayersPanel;
            
            [Header("Tabs")]
            public TabToggle PlayersTab;
            public TabToggle FriendsTab;

            [Header("Players")]
            public ScrollRect PlayerLobbyItemsParent;
            public List<PlayerLobbyItem> PlayerLobbyItems;

            [Header("Popup")] 
            public Transform Blocker;
        }
        
        /// <summary>
        /// Starts as Online, the enum's first member, until a Show method changes it.
        /// </summary>
        private TypePlayerList _typePlayerList;

        public PlayerLobbyItem PlayerLobbyItemPrefab;

        /// <summary>
        /// Reassigned on every OnEnable, so the most recently enabled view is the one held.
        /// </summary>
        public static LobbyPlayersView Instance;

        public UI ui;

        private LobbyPlayersLogic _lobbyPlayersLogic;

        private void OnEnable()
        {
            Instance = this;
            Init();
        }

        public void Init()
        {
            // Re-enabling would otherwise create a second logic object and subscribe twice.
            if (_lobbyPlayersLogic != null)
                return;
            _lobbyPlayersLogic = new LobbyPlayersLogic(NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence);
            // Subscribed before Init so any refresh raised during Init reaches this view.
            _lobbyPlayersLogic.RefreshLobbyPlayerListEvent += LobbyPlayersLogic_RefreshLobbyPlayerListEvent;
            _lobbyPlayersLogic.Init();
            // Forces the Unity canvases to recalculate layout now rather than at the end of the
            // frame.
            Canvas.ForceUpdateCanvases();
        }

        private void RefreshLobbyPlayerList()
        {
            List<IPlayer> players = null;
            // A value outside the three cases leaves players null, which deactivates every item.
            switch (_typePlayerList)
            {
                case TypePlayerList.Online:
                    players = _lobbyPlayersLogic.GetOnlinePlayers();
                    break;
                
                case TypePlayerList.Friends:
                    players = _lobbyPlayersLogic.GetFriendsPlayers();
                    break;
                
                case TypePlayerList.Ignored:
                    players = _lobbyPlayersLogic.GetIgnoredPlayers();
                    break;
            }

            RefreshLobbyPlayerList(players);
        }
        
        private void RefreshLobbyPlayerList(List<IPlayer> players)
        {
            // Example: active items A, B and C with players B and D deactivates A and C, updates
            // B, and gives D an inactive item or a new instance.
            ui.PlayerLobbyItems.FindAll(item => players == null || !players.Exists(p => p.w_w_w_id == item.Player.w_w_w_id)).ForEach(item => item.Deactivate());
            if (players != null)
            {
                for (int i = 0; i < players.Count; i++)
                {
                    RefreshLobbyPlayerItem(players[i]);
                }
            }
        }

        private void RefreshLobbyPlayerItem(IPlayer player)
        {
            // Reuse order: first the item already showing this id, then the first item that is not
            // active and enabled, then a new prefab under the scroll content. The new item is
            // added to the list so later refreshes reuse it.
            var playerItem = ui.PlayerLobbyItems.Find(pl => pl.Player.w_w_w_id == player.w_w_w_id);
            if (playerItem == null)
            {
                playerItem = ui.PlayerLobbyItems.Find(pl => !pl.isActiveAndEnabled);
                if (playerItem == null)
                {
                    playerItem = Instantiate(PlayerLobbyItemPrefab, ui.PlayerLobbyItemsParent.content);
                    ui.PlayerLobbyItems.Add(playerItem);
                }

                playerItem.gameObject.SetActive(true);
                playerItem.ui.PlayerName.text = player.name;
            }
            else
            {
                playerItem.gameObject.SetActive(true);
                playerItem.ui.PlayerName.text = player.name;
            }

            // Stored after activation so the next refresh finds this item by the player's id.
            playerItem.Player = player;

            playerItem.Show();
        }
        
        public void LeaveSyncGame()
        {
            _lobbyPlayersLogic.LeaveSyncGame();
        }
        
        public void ShowPopupBudddy(int dowId)
        {
        }
        
        public void AddToBuddyList(int DowId)
        {
            _lobbyPlayersLogic.AddToBuddyList(DowId);
        }
        
        public void AddToIgnoreList(int DowId)
        {
            _lobbyPlayersLogic.AddToIgnoreList(DowId);
        }
        
        public void RemoveFromBuddyList(int DowId)
        {
            _lobbyPlayersLogic.RemoveFromBuddyList(DowId);
        }
        
        public void RemoveFromIgnoreList(int DowId)
        {
            _lobbyPlayersLogic.RemoveFromIgnoreList(DowId);
        }

        public void SelectFriendsTab()
        {
            // Turns on PlayersTab and then FriendsTab, notifying each toggle's group. FriendsTab
            // is notified last.
            ui.PlayersTab.isOn = true;
            ui.PlayersTab.group.NotifyToggleOn(ui.PlayersTab);
            ui.FriendsTab.isOn = true;
            ui.FriendsTab.group.NotifyToggleOn(ui.FriendsTab);
        }

        public IPlayer GetBuddy(int DoWId)
        {
            return _lobbyPlayersLogic.GetBuddy(DoWId);
        }
        
        public BuddyStatus GetBuddyStatus(int DoWId)
        {
            return _lobbyPlayersLogic.GetBuddyStatus(DoWId);
        }

        public void ShowPlayersOnline(bool isOn)
        {
            // Only a true value changes the filter and rebuilds. False returns with nothing
            // changed.
            if (!isOn)
            {
                return;
            }
            
            _typePlayerList = TypePlayerList.Online;
            RefreshLobbyPlayerList();
        }

        public void ShowPlayersFriends(bool isOn)
        {
            if (!isOn)
            {
                return;
            }

            _typePlayerList = TypePlayerList.Friends;
            RefreshLobbyPlayerList();
        }

        public void ShowPlayersIgnored(bool isOn)
        {
            if (!isOn)
            {
                return;
            }
            
            _typePlayerList = TypePlayerList.Ignored;
            RefreshLobbyPlayerList();
        }

        private void LobbyPlayersLogic_RefreshLobbyPlayerListEvent()
        {
            RefreshLobbyPlayerList();
        }

        private void OnDestroy()
        {
            // Stays null if Init never ran, so there is nothing to unsubscribe or dispose.
            if (_lobbyPlayersLogic != null)
            {
                _lobbyPlayersLogic.RefreshLobbyPlayerListEvent -= LobbyPlayersLogic_RefreshLobbyPlayerListEvent;
                _lobbyPlayersLogic.Dispose();
            }
        }
        
        public void ShowPlayersList()
        {
            // Activating the object runs OnEnable, which sets Instance again. Init returns early
            // after its first run.
            gameObject.SetActive(true);
        }
        
        public void HidePlayersList()
        {
            gameObject.SetActive(false);
        }
    }
}
