// Stands in for the game's asynchronous game server: runs AsyncGameServer on loopback until the process is stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>The port: the first argument, else GAME_SERVER_PORT, else 7733 (the client's default address).</summary>
        public static void Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            var server = new AsyncGameServer(string.IsNullOrEmpty(setting) ? 7733 : int.Parse(setting));
            server.Start();
            Console.WriteLine("Game server stand-in on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
