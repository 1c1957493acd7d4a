/*
 * Relays the lobby chat between the UI and the server connection. Init subscribes once to the
 * connection's incoming-chat event. SendChatToLobby sends text out. Each incoming
 * ClientChatRequest becomes a ChatEntry, stamped with the local UTC time it was received, and is
 * passed on through ClientChatEvent. Lines that arrive before Init has run are never seen here.
 */
using System;
using Assets.Code.Model.Persistence;
using RentaBex.Common.Plugin.Utils;
using RentaBex.WelviNor.Plugin.Logic;
using RentaBex.WelviNor.Plugin.Network;
using RentaBex.WelviNor.Samples.Data.Sketch;
using com.zenmerix.async;

namespace RentaBex.WelviNor.Samples.Logic
{
    /// <summary>The lobby chat: sends the player's lines and hands on the lines that arrive (on the main thread).</summary>
    public class ChatLogic : LogicBase<BangGameState>
    {
        public event Action<ChatEntry> ClientChatEvent;

        private const string DebugModuleName = "ChatLogic";

        private bool _isInitialized;

        public ChatLogic(ServerConnection serverConnection, BangPersistence persistence) : base(serverConnection, persistence)
        { }

        public void Init()
        {
            // Without this guard a second Init would subscribe again, and every received line
            // would raise ClientChatEvent twice.
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;

            ServerConnection.ClientChatEvent += ServerConnection_ClientChatEvent;
        }

        public void SendChatToLobby(string text)
        {
            if (LogEnabled)
            {
                SyroMex.Debug(DebugModuleName, "Send : " + text);
            }
            ServerConnection.ChatRequest(text);
        }

        private void ServerConnection_ClientChatEvent(ClientChatRequest clientChatRequest)
        {
            // A request with no player gives an empty name rather than throwing. The date is when
            // this device received the line, not when it was written.
            var chatEntry = new ChatEntry
            {
                PlayerName = clientChatRequest.player != null ? clientChatRequest.player.name : string.Empty,
                Text = clientChatRequest.text,
                Date = DateTime.UtcNow,
            };

            if (LogEnabled)
            {
                SyroMex.Debug(DebugModuleName, "Received : " + chatEntry.PlayerName + " : " + chatEntry.Text);
            }
            ClientChatEvent?.Invoke(chatEntry);
        }
    }
}
