/*
 * Caches three lists that the server connection pushes: lobby players, buddies and ignored
 * players. RefreshLobbyPlayerListEvent fires after any one of them is replaced. Init subscribes
 * the handlers once and, if already connected, asks for the buddy and ignore lists; the lobby list
 * comes only when the server pushes it. Add and remove calls send a change and then request that
 * list again, so the cache changes only when the server's answer arrives. Dispose unsubscribes and
 * resets the flag, so Init can subscribe again.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Model.Persistence;
using RentaBex.WelviNor.Plugin.Logic;
using RentaBex.WelviNor.Plugin.Network;
using com.zenmerix;
using com.zenmerix.async;

namespace RentaBex.WelviNor.Samples.Logic
{
    /// <summary>The players of the lobby, the buddy list and the ignore list, as the game server last sent them (on the main thread).</summary>
    public class LobbyPlayersLogic : LogicBase<BangGameState>, IDisposable
    {
        /// <summary>Raised when one of the lists changed.</summary>
        public event Action RefreshLobbyPlayerListEvent;

        /// <summary>
        /// Handlers replace a whole list instead of merging into it. The getters return copies, so
        /// callers cannot change the cache.
        /// </summary>
        private List<IPlayer> _onlinePlayers = new List<IPlayer>();
        private List<IPlayer> _buddies = new List<IPlayer>();
        private List<IPlayer> _ignoredPlayers = new List<IPlayer>();

        private bool _isInitialized;

        public LobbyPlayersLogic(ServerConnection serverConnection, BangPersistence persistence) : base(serverConnection, persistence)
        { }

        public void Init()
        {
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;

            ServerConnection.LobbyPlayerListEvent += ServerConnection_LobbyPlayerListEvent;
            ServerConnection.AsyncBuddyListEvent += ServerConnection_AsyncBuddyListEvent;
            ServerConnection.AsyncIgnoreListEvent += ServerConnection_AsyncIgnoreListEvent;

            // When not connected, nothing is requested here. The buddy and ignore lists stay empty
            // until a later answer or a push fills them.
            if (ServerConnection.IsConnected)
            {
                ServerConnection.AsyncBuddyListRequest();
                ServerConnection.AsyncIgnoreListRequest();
            }
        }

        public List<IPlayer> GetOnlinePlayers()
        {
            return new List<IPlayer>(_onlinePlayers);
        }

        public List<IPlayer> GetFriendsPlayers()
        {
            return new List<IPlayer>(_buddies);
        }

        public List<IPlayer> GetIgnoredPlayers()
        {
            return new List<IPlayer>(_ignoredPlayers);
        }

        /// <summary>
        /// Returns null when no buddy has that id.
        /// </summary>
        public IPlayer GetBuddy(int dowId)
        {
            return _buddies.Find(p => p.w_w_w_id == dowId);
        }

        /// <summary>
        /// Buddies are checked first, so an id that is in both lists reports Friend.
        /// </summary>
        public BuddyStatus GetBuddyStatus(int dowId)
        {
            if (_buddies.Exists(p => p.w_w_w_id == dowId))
            {
                return BuddyStatus.Friend;
            }
            if (_ignoredPlayers.Exists(p => p.w_w_w_id == dowId))
            {
                return BuddyStatus.Ignored;
            }
            return BuddyStatus.None;
        }

        /// <summary>Leaves the game being played; it goes on without this device.</summary>
        public void LeaveSyncGame()
        {
            // With no current game, nothing is sent.
            if (Persistence.CurrentGameDetails != null)
            {
                ServerConnection.LeaveSyncGameRequest(Persistence.CurrentGameDetails.game_id);
            }
        }

        public void AddToBuddyList(int dowId)
        {
            // The list is requested again straight away. The cache and the refresh event change
            // only when that answer arrives, not during this call.
            ServerConnection.AsyncBuddyManagementRequest(dowId, true);
            ServerConnection.AsyncBuddyListRequest();
        }

        public void RemoveFromBuddyList(int dowId)
        {
            ServerConnection.AsyncBuddyManagementRequest(dowId, false);
            ServerConnection.AsyncBuddyListRequest();
        }

        public void AddToIgnoreList(int dowId)
        {
            ServerConnection.AsyncIgnoreManagementRequest(dowId, true);
            ServerConnection.AsyncIgnoreListRequest();
        }

        public void RemoveFromIgnoreList(int dowId)
        {
            ServerConnection.AsyncIgnoreManagementRequest(dowId, false);
            ServerConnection.AsyncIgnoreListRequest();
        }

        /// <summary>
        /// Removes the same three handlers that Init added. The cached lists are kept, so the
        /// getters still return the last values.
        /// </summary>
        public void Dispose()
        {
            ServerConnection.LobbyPlayerListEvent -= ServerConnection_LobbyPlayerListEvent;
            ServerConnection.AsyncBuddyListEvent -= ServerConnection_AsyncBuddyListEvent;
            ServerConnection.AsyncIgnoreListEvent -= ServerConnection_AsyncIgnoreListEvent;
            _isInitialized = false;
        }

        private void ServerConnection_LobbyPlayerListEvent(List<SmallPlayer> players)
        {
            // ConvertAll builds a new list, so later changes to the incoming list do not reach the
            // cache. The incoming list must not be null.
            _onlinePlayers = players.ConvertAll<IPlayer>(p => p);
            Refresh();
        }

        private void ServerConnection_AsyncBuddyListEvent(List<Player> buddies)
        {
            _buddies = buddies.ConvertAll<IPlayer>(p => p);
            Refresh();
        }

        private void ServerConnection_AsyncIgnoreListEvent(List<Player> ignoredPlayers)
        {
            _ignoredPlayers = ignoredPlayers.ConvertAll<IPlayer>(p => p);
            Refresh();
        }

        private void Refresh()
        {
            RefreshLobbyPlayerListEvent?.Invoke();
        }
    }
}
