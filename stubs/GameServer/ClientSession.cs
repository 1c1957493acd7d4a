// Stands in for the game server's side of one client connection: who signed in on it and where the player is.
using System;
using System.IO;
using System.Net.Sockets;
using com.zenmerix;
using RentaBex.WelviNor.Plugin.Network;

namespace GameServer
{
    public class ClientSession
    {
        private readonly TcpClient _client;

        public ClientSession(TcpClient client)
        {
            _client = client;
            Stream = client.GetStream();
        }

        public Stream Stream { get; }

        /// <summary>The signed-in account (name and w_w_w_id); null before the sign-in.</summary>
        public Player Player { get; set; }

        public bool InLobby { get; set; }

        /// <summary>The game the player is looking at (SwitchedToGame), 0 when none.</summary>
        public long PresentGame { get; set; }

        public void Send(object message)
        {
            try
            {
                TcpServerTransport.WriteMessage(Stream, message);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        public void Close()
        {
            _client.Dispose();
        }
    }
}
