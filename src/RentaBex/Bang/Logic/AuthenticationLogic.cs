/*
 * Connects a ServerConnection and signs the player in, and after an unplanned disconnection
 * connects and signs in again with the last credentials. Init subscribes to the connection's
 * events, so sign-in answers reach AuthenticatedEvent and AuthenticationErrorEvent only after it;
 * Dispose unsubscribes and lets Init run again. Connect starts the WaitForConnection coroutine,
 * which checks IsConnected each frame and calls ServerConnection.Connect again every
 * ReconnectionInterval seconds. A first connection waits with no time limit, while a reconnection
 * gives up after ReconnectionTimeout seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Model.Persistence;
using RentaBex.Common.Plugin.Manager.Coroutine;
using RentaBex.Common.Plugin.Utils;
using RentaBex.WelviNor.Plugin.Logic;
using RentaBex.WelviNor.Plugin.Network;
using com.zenmerix.async;
using UnityEngine;

namespace RentaBex.Bang.Logic
{
    /// <summary>
    /// Signs the player in to the game server. The connection itself is the transport that is plugged into the
    /// ServerConnection: Connect waits for it, trying again every ReconnectionInterval seconds (ConnectedToServerEvent).
    /// When the connection is lost, the logic connects again the same way and signs in again with the same credentials
    /// (ReconnectedToServerEvent), or gives up after ReconnectionTimeout seconds (CantReconnectToServerEvent). Events come on
    /// the main thread.
    /// </summary>
    public class AuthenticationLogic : LogicBase<BangGameState>, IDisposable
    {
        public event Action ConnectedToServerEvent;
        public event Action<AsyncConnectedRequest> AuthenticatedEvent;
        public event Action<AsyncConnectionErrorRequest> AuthenticationErrorEvent;
        public event Action<bool> DisconnectedFromServerEvent;
        public event Action ReconnectedToServerEvent;
        public event Action CantReconnectToServerEvent;

        private const string DebugModuleName = "AuthenticationLogic";
        private const float ReconnectionTimeout = 30f;
        private const float ReconnectionInterval = 2f;

        /// <summary>
        /// Guards against subscribing the handlers twice, which would run each handler twice per
        /// event.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Non-null exactly while a wait is running; Connect starts nothing while it is set, and
        /// the coroutine clears it itself when it ends.
        /// </summary>
        private Coroutine _waitForConnectionCoroutine;
        /// <summary>
        /// Set by an unplanned disconnection and cleared by a reconnection report, an
        /// authentication error, giving up, Disconnect, or a reconnection with no stored sign-in;
        /// it sets the time limit and what the coroutine does once connected.
        /// </summary>
        private bool _reconnecting;

        // The credentials of the last sign-in on each connection, used again after a lost connection by whichever
        // logic watches it then (the view that signed in may be gone with its scene).
        private static readonly Dictionary<ServerConnection, (string Login, string Password, string AccessToken)> SignIns =
            new Dictionary<ServerConnection, (string Login, string Password, string AccessToken)>();

        public AuthenticationLogic(ServerConnection serverConnection, BangPersistence persistence) : base(serverConnection, persistence)
        { }

        public void Init()
        {
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;

            ServerConnection.AsyncConnectedEvent += ServerConnection_AsyncConnectedEvent;
            ServerConnection.AsyncConnectionErrorEvent += ServerConnection_AsyncConnectionErrorEvent;
            ServerConnection.DisconnectedFromServerEvent += ServerConnection_DisconnectedFromServerEvent;
            ServerConnection.ReconnectedToServerEvent += ServerConnection_ReconnectedToServerEvent;
        }

        /// <summary>Waits for the connection to the game server, then raises ConnectedToServerEvent.</summary>
        public void Connect()
        {
            // A Connect during a running wait does nothing, not even another
            // ServerConnection.Connect.
            if (_waitForConnectionCoroutine == null)
            {
                _waitForConnectionCoroutine = CoroutineManager.StartCoroutine(WaitForConnection());
                ServerConnection.Connect();
            }
        }

        /// <summary>Signs in a debug account with its password.</summary>
        public void AuthenticateUser(string login, string password)
        {
            // The record is written before the request, so a disconnection before the answer still
            // reconnects and resends it; the null token makes SignInAgain use the password.
            SignIns[ServerConnection] = (login, password, null);
            ServerConnection.AsyncAuthRequest(login, password);
        }

        /// <summary>Signs in the account to which the sign-in service gave <paramref name="accessToken"/>.</summary>
        public void AuthenticateUserByToken(string loginName, string accessToken)
        {
            SignIns[ServerConnection] = (loginName, null, accessToken);
            ServerConnection.AsyncTokenAuthRequest(loginName, accessToken);
        }

        /// <summary>Closes the connection and stops reconnecting; <paramref name="manually"/>: the player signs out.</summary>
        public void Disconnect(bool manually)
        {
            Log("Disconnect" + (manually ? " (manually)" : string.Empty));
            // Stopping the wait first keeps the coroutine from later raising
            // CantReconnectToServerEvent or signing in again.
            StopWaitingForConnection();
            _reconnecting = false;
            // With the record gone, any later disconnection on this connection starts no
            // reconnection, since that handler needs a stored sign-in.
            SignIns.Remove(ServerConnection);
            Persistence.ConnectedPlayer = null;
            ServerConnection.Transport = null;
        }

        public void Dispose()
        {
            // SignIns is left as it is, so another instance on the same connection can still sign
            // in again after a loss.
            StopWaitingForConnection();
            ServerConnection.AsyncConnectedEvent -= ServerConnection_AsyncConnectedEvent;
            ServerConnection.AsyncConnectionErrorEvent -= ServerConnection_AsyncConnectionErrorEvent;
            ServerConnection.DisconnectedFromServerEvent -= ServerConnection_DisconnectedFromServerEvent;
            ServerConnection.ReconnectedToServerEvent -= ServerConnection_ReconnectedToServerEvent;
            _isInitialized = false;
        }

        private IEnumerator WaitForConnection()
        {
            // Both times count from the coroutine's start: begun at Time.time 10 while
            // reconnecting, it calls Connect again near 12, 14 and so on, and stops at the first
            // frame at or after 40 if still not connected.
            float giveUpTime = Time.time + ReconnectionTimeout;
            float nextAttemptTime = Time.time + ReconnectionInterval;
            while (!ServerConnection.IsConnected && (!_reconnecting || Time.time < giveUpTime))
            {
                yield return null;
                if (Time.time >= nextAttemptTime)
                {
                    nextAttemptTime = Time.time + ReconnectionInterval;
                    ServerConnection.Connect();
                }
            }
            // Cleared before any event is raised, so a handler may call Connect and start a fresh
            // wait.
            _waitForConnectionCoroutine = null;

            if (!ServerConnection.IsConnected)
            {
                Log("Can't reconnect to server");
                _reconnecting = false;
                Persistence.ConnectedPlayer = null;
                CantReconnectToServerEvent?.Invoke();
            }
            else if (_reconnecting)
            {
                Log("Connection back, signing in again");
                SignInAgain();
            }
            else
            {
                Log("Connected to server");
                ConnectedToServerEvent?.Invoke();
            }
        }

        private void SignInAgain()
        {
            // With no stored sign-in there is nothing to resend, so the reconnection ends the way
            // a first connection would, with ConnectedToServerEvent.
            if (!SignIns.TryGetValue(ServerConnection, out var signIn))
            {
                _reconnecting = false;
                ConnectedToServerEvent?.Invoke();
            }
            else if (signIn.AccessToken != null)
            {
                ServerConnection.AsyncTokenAuthRequest(signIn.Login, signIn.AccessToken);
            }
            else
            {
                ServerConnection.AsyncAuthRequest(signIn.Login, signIn.Password);
            }
        }

        private void StopWaitingForConnection()
        {
            // Does nothing when no wait runs; otherwise it stops the wait and clears the handle so
            // the next Connect can start one.
            if (_waitForConnectionCoroutine != null)
            {
                CoroutineManager.StopCoroutine(_waitForConnectionCoroutine);
                _waitForConnectionCoroutine = null;
            }
        }

        private void ServerConnection_AsyncConnectedEvent(AsyncConnectedRequest asyncConnectedRequest)
        {
            Log("Authenticated as " + (asyncConnectedRequest.player != null ? asyncConnectedRequest.player.name : "?"));
            // Set before AuthenticatedEvent so its subscribers already find the player in
            // Persistence.
            Persistence.ConnectedPlayer = asyncConnectedRequest.player;
            AuthenticatedEvent?.Invoke(asyncConnectedRequest);
        }

        private void ServerConnection_AsyncConnectionErrorEvent(AsyncConnectionErrorRequest asyncConnectionErrorRequest)
        {
            Log("Authentication error " + asyncConnectionErrorRequest.code);
            // An error ends a reconnection attempt; a later Connect then waits without a time
            // limit.
            _reconnecting = false;
            AuthenticationErrorEvent?.Invoke(asyncConnectionErrorRequest);
        }

        private void ServerConnection_DisconnectedFromServerEvent(bool manuallyDisconnected)
        {
            Log("Disconnected from server" + (manuallyDisconnected ? " (manually)" : string.Empty));
            DisconnectedFromServerEvent?.Invoke(manuallyDisconnected);
            // Only a disconnection the player did not ask for, on a connection with a stored
            // sign-in, starts a reconnection; the wait is stopped first because Connect does
            // nothing while one runs, which also restarts the 30-second limit.
            if (!manuallyDisconnected && SignIns.ContainsKey(ServerConnection))
            {
                _reconnecting = true;
                StopWaitingForConnection();
                Connect();
            }
        }

        private void ServerConnection_ReconnectedToServerEvent()
        {
            Log("Reconnected to server");
            _reconnecting = false;
            ReconnectedToServerEvent?.Invoke();
        }

        private void Log(string message)
        {
            if (LogEnabled)
            {
                SyroMex.Debug(DebugModuleName, message);
            }
        }
    }
}
