using com.zenmerix.async;
using System;
using System.Collections.Generic;
using System.Linq;
using RentaBex.Bang.Logic;
using RentaBex.Common.Plugin.Domain.Data;
using RentaBex.CrossPromo.Plugin.Utils;
using RentaBex.WelviNor.Plugin.Manager;
using com.zenmerix;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Turns AuthenticationLogic events into message popups and the public callbacks below.
/// </summary>
public class AuthenticationView : SerializedMonoBehaviour {
	[Serializable]
	public class UI {
		public Popup MessagePopup;
	}

	public UI ui;

	[Title("Authentication callbacks")]
	public Action Disconnected;
	public Action CantReconnect;
	public Action CancelReconnection;
	public Action<com.zenmerix.Player> Authenticated;
	public Action<bool> AuthenticatedForDebug;
	public Action Reconnected;

	private AuthenticationLogic _authenticationLogic;

	[Title("Debug (Saloon)")]
	public List<TestUser> Users;

	public static AuthenticationView Instance;

	private void OnEnable()
	{
		Instance = this;
	}

	public void Start() {
		// Must run before the logic is built, because the logic is given
		// PersistenceManager.Persistence.
		PersistenceManager.Init ();

		_authenticationLogic = new AuthenticationLogic(NordadexNetManager.Instance.ServerConnection, PersistenceManager.Persistence);
		// Handlers are attached before Init and Connect so events raised early are not lost.
		_authenticationLogic.ConnectedToServerEvent += new Action(_authenticationLogic_ConnectedToServerEvent);
		_authenticationLogic.AuthenticatedEvent	+= new Action<AsyncConnectedRequest>(_authenticationLogic_AuthenticatedEvent);
		_authenticationLogic.DisconnectedFromServerEvent += new Action<bool>(_authenticationLogic_DisconnectedFromServerEvent);
		_authenticationLogic.ReconnectedToServerEvent += new Action(_authenticationLogic_ReconnectedToServerEvent);
		_authenticationLogic.CantReconnectToServerEvent += new Action(_authenticationLogic_CantReconnectToServerEvent);

		_authenticationLogic.Init ();

		// We first check if there is a network connection or not
		WebAction(() =>
			{
				// If network is presents, we start the authentication process to the server
				_authenticationLogic.Connect();
			}, null, false, false);

		// On log with previous player, we just relaunch the authentication
		if (NordadexNetManager.Instance.ServerConnection.IsConnected && PersistenceManager.Persistence.ConnectedPlayer != null)
		{
			// Already connected with a stored player: report that player as authenticated without
			// authenticating again.
			Authenticated?.Invoke(PersistenceManager.Persistence.ConnectedPlayer);
		}
		// On log with debug player, we need to disconnect the player to relaunch the connection
		else if (!NordadexNetManager.Instance.ServerConnection.IsConnected)
		{
			// The value is passed as manuallyDisconnected. The disconnect popup is shown only when
			// a player was stored. With no stored player, no popup appears.
			bool hasBeenCorrectlyConnected = PersistenceManager.Persistence.ConnectedPlayer != null;
			_authenticationLogic_DisconnectedFromServerEvent(!hasBeenCorrectlyConnected);

			WebAction(() => AutoConnectDebug(), null, false, false);
		}
	}

	/// <summary>
	/// Launch the debug function : AutoConnectDebug() only when no player is authenticated
	/// </summary>
	private void AutoConnectDebug()
	{
		if (PersistenceManager.Persistence.ConnectedPlayer == null)
		{
			PersistenceManager.Persistence.DebugIndexUser = -1;

			Debug.Log("Indexuser : " + PersistenceManager.Persistence.DebugIndexUser);
			if (PersistenceManager.Persistence.DebugIndexUser != -1)
			{
				PersistenceManager.Persistence.ShowOnlineSaloon = true;
			}
		}
	}

	/// <summary>
	/// Do something if the app is connected on web or not
	/// </summary>
	private void WebAction(Action actionConnectionSuccess, Action actionAlways = null,
		bool showNoNetworkMessage = true, bool keepBackgroundAfterHiding = true)
	{
		// actionAlways runs after success and after failure alike. The no-network popup is shown
		// only on failure, and only when requested.
		StartCoroutine(WebChecker.WebRequest(
			successCallback: () =>
			{
				actionConnectionSuccess();
				if (actionAlways != null)
					actionAlways();
			},
			errorCallback: () =>
			{
				if (showNoNetworkMessage)
				{
					ui.MessagePopup.Show(I2.Loc.ScriptLocalization.Account.ACCOUNT_NO_NETWORK,
						CancelReconnection, CancelReconnection, false, true, false);
				}
				if (actionAlways != null)
					actionAlways();
			}));
	}

	#region Scalable Server events

	private void _authenticationLogic_ConnectedToServerEvent()
	{
		// possibilty to login with a debug player if no player authenticated yet
		if (PersistenceManager.Persistence.ConnectedPlayer == null
			&&  PersistenceManager.Persistence.DebugIndexUser != -1)
		{
			// DebugIndexUser must be a valid index into Users.
			TestUser testUser = Users[PersistenceManager.Persistence.DebugIndexUser];
			_authenticationLogic.AuthenticateUser(testUser.Login, testUser.Password);
		}
	}

	private void _authenticationLogic_AuthenticatedEvent(AsyncConnectedRequest asyncConnectedRequest)
	{
		// For debug mode, detection if it is the first user to log
		if(PersistenceManager.Persistence.DebugIndexUser != -1 && AuthenticatedForDebug != null)
		{
			// Receives true only for the test user at index 0.
			AuthenticatedForDebug(PersistenceManager.Persistence.DebugIndexUser == 0);
		}
	}

	/// <summary>
	/// Client was disconnected from the server
	/// </summary>
	/// <param name="manuallyDisconnected"></param>
	public void _authenticationLogic_DisconnectedFromServerEvent(bool manuallyDisconnected)
	{
		Debug.Log("Scalable Server : Disconnected");

		// Manual disconnects raise no callback and show no popup.
		if (!manuallyDisconnected)
		{
			Disconnected?.Invoke();
			// Cancelling this popup goes through InternalCancelReconnection, which disconnects
			// first.
			ui.MessagePopup.Show(I2.Loc.ScriptLocalization.Script.YOU_ARE_DISCONNECTED, null, InternalCancelReconnection, true, false, true);
		}
	}

	/// <summary>
	/// Client successfully re-connected to the server
	/// </summary>
	public void _authenticationLogic_ReconnectedToServerEvent()
	{
		ui.MessagePopup.Hide();
		Reconnected?.Invoke();
	}

	/// <summary>
	/// Couldn't re-connect to the server
	/// </summary>
	private void _authenticationLogic_CantReconnectToServerEvent()
    {
		ui.MessagePopup.Show(I2.Loc.ScriptLocalization.Script.CANT_RECONNECT, CantReconnect, null, false, true, true);
    }

	#endregion Scalable Server events

	private void InternalCancelReconnection() {
		// Disconnect before notifying listeners, so they observe the disconnected state.
		_authenticationLogic.Disconnect(false);
		CancelReconnection?.Invoke();
	}

	public void OnDestroy() {
		// Delegates built from the same target and method compare equal, so these new instances
		// remove the handlers added in Start.
		_authenticationLogic.ConnectedToServerEvent -= new Action(_authenticationLogic_ConnectedToServerEvent);
		_authenticationLogic.AuthenticatedEvent	-= new Action<AsyncConnectedRequest>(_authenticationLogic_AuthenticatedEvent);
		_authenticationLogic.DisconnectedFromServerEvent -= new Action<bool>(_authenticationLogic_DisconnectedFromServerEvent);
		_authenticationLogic.ReconnectedToServerEvent -= new Action(_authenticationLogic_ReconnectedToServerEvent);
		_authenticationLogic.CantReconnectToServerEvent -= new Action(_authenticationLogic_CantReconnectToServerEvent);
		// Dispose only after every handler is detached.
		_authenticationLogic.Dispose();
	}
}
