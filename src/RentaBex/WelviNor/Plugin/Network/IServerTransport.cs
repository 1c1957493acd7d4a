using System;

namespace RentaBex.WelviNor.Plugin.Network
{
    /// <summary>
    /// Carries the protocol messages (com.zenmerix.async classes) between a ServerConnection and the game server.
    /// A transport is plugged into ServerConnection.Transport; it takes the requests that the client sends and
    /// raises MessageReceived with each answer or push from the server, on any thread; a link lost on its own
    /// (not by being unplugged) is reported as a DisconnectRequest.
    /// </summary>
    public interface IServerTransport
    {
        /// <summary>
        /// Called on whatever thread makes the request; message is one of the protocol classes.
        /// </summary>
        void Send(object message);

        /// <summary>
        /// Handlers must move work to the main thread themselves, as ServerConnection.Receive does.
        /// </summary>
        event Action<object> MessageReceived;
    }
}
