/*
 * Runs an account sign-in and sign-up flow as a Unity component over two channels: a REST API
 * object for search, login and account creation, and an AuthenticationLogic server connection.
 * Start subscribes to both, connects them, and tries an automatic login with a saved refresh
 * token. Popup handlers set the private _state and send REST calls through WebAction, which runs
 * them only after the WebRequest network check succeeds. REST callbacks branch on _state, because
 * the same found and not-found events serve both login search and login-name availability. A REST
 * login stores tokens, then fetches the current user, and TryConnect authenticates to the server
 * by token once both sides are ready. Results go outward as events queued on EventManager.
 */
using System;
using System.Text.RegularExpressions;
using Assets.Code.Manager;
using RentaBex.AccountManagement.Samples.UI;
using RentaBex.Bang.Logic;
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.Common.Plugin.Network;
using RentaBex.WelviNor.Plugin.Manager;
using com.zenmerix;
using com.zenmerix.async;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using static RentaBex.CrossPromo.Plugin.Utils.WebChecker;

namespace RentaBex.AccountManagement.Samples.Views
{
    /// <summary>
    /// UI calls and the coroutines started by WebAction all go through the static Instance rather
    /// than this, so they act on the component that was enabled last.
    /// </summary>
    public class AccountManagementView : MonoBehaviour
    {

        /// <summary>
        /// Set in OnEnable; WebAction returns at once while it is null, so network actions
        /// requested earlier are dropped without running.
        /// </summary>
        [HideInInspector] public static AccountManagementView Instance;

        /// <summary>
        /// Popups assigned in the inspector; handlers below show, hide and read their fields.
        /// </summary>
        public UI ui;

        private RestAPI _restAPI;
        /// <summary>
        /// The user chosen by a login or email search, or fetched as "me" after authentication.
        /// TryConnect needs it non-null, and EnterPassword_Ok and EnterPassword_ResetPassword read
        /// its fields.
        /// </summary>
        private Common.Plugin.Domain.ApiResponseUser _user;

        /// <summary>
        /// Current step of the flow. REST replies are routed by it, so it must be set before the
        /// request whose reply it routes is sent, as DoYouHaveAnAccount_Yes does before Login_Ok.
        /// </summary>
        private State _state;

        /// <summary>
        /// First kept by _restAPI_ConnectionSuccessEvent, then replaced on authentication; every
        /// search and CreateAccount call passes its access_token.
        /// </summary>
        private AuthenticationTokens _authenticationTokens;
        private AuthenticationLogic _authenticationLogic;
        /// <summary>
        /// True after REST authentication succeeds, false again after a server authentication
        /// error; one of the three conditions TryConnect checks.
        /// </summary>
        private bool _restApiAuthenticated;

        /// <summary>
        /// These are not invoked directly; they are handed to EventManager.Instance.QueueEvent.
        /// </summary>
        public event Action DisconnectedEvent;
        public event Action AuthenticationStartEvent;
        public event Action<Player> AuthenticatedEvent;
        public event Action AccountManagementStartedEvent;
        public event Action AccountManagementEndedEvent;
        /// <summary>
        /// The string is an error code or message; the bool is true when the failure happened
        /// during an automatic login.
        /// </summary>
        public event Action<string, bool> AuthenticationErrorEvent;

        private void OnEnable()
        {
            Instance = this;
        }

        // Use this for initialization
        private void Start()
        {
            // Must run before Persistence is read, both by the AuthenticationLogic constructor and
            // by the check below.
            PersistenceManager.Init();
            _restAPI = NordadexNetManager.Instance.RestAPI;
            // Every subscription here has a matching removal in OnDestroy; keep the two lists in
            // step.
            _restAPI.AccountCreatedEvent += _restAPI_AccountCreatedEvent;
            _restAPI.AccountCreationErrorEvent += _restAPI_AccountCreationErrorEvent;
            _restAPI.AuthenticationErrorEvent += _restAPI_AuthenticationErrorEvent;
            _restAPI.AuthenticationSuccessEvent += _restAPI_AuthenticationSuccessEvent;
            _restAPI.ConnectionSuccessEvent += _restAPI_ConnectionSuccessEvent;
            _restAPI.EmailFoundEvent += _restAPI_EmailFoundEvent;
            _restAPI.EmailNotFoundEvent += _restAPI_EmailNotFoundEvent;
            _restAPI.LoginFoundEvent += _restAPI_LoginFoundEvent;
            _restAPI.LoginNotFoundEvent += _restAPI_LoginNotFoundEvent;
            _restAPI.LostPasswordEmailSentEvent += _restAPI_LostPasswordEmailSentEvent;
            _restAPI.LostPasswordErrorEvent += _restAPI_LostPasswordErrorEvent;
            _restAPI.UserFoundEvent += _restAPI_UserFoundEvent;
            _restAPI.ErrorEvent += _restAPI_ErrorEvent;

            // Handlers are attached before Init and Connect are called.
            _authenticationLogic = new AuthenticationLogic(NordadexNetManager.Instance.ServerConnection,
                PersistenceManager.Persistence);
            _authenticationLogic.ConnectedToServerEvent += _AuthenticationLogic_ConnectedToServerEvent;
            _authenticationLogic.AuthenticatedEvent += _AuthenticationLogic_AuthenticatedEvent;
            _authenticationLogic.AuthenticationErrorEvent += _AuthenticationLogic_AuthenticationErrorEvent;
            _authenticationLogic.Init();

            // Both channels connect only if the network check passes; showNoNetworkMessage is
            // false, so a failure here shows no popup.
            WebAction(delegate
            {
                _restAPI.Connect();
                _authenticationLogic.Connect();
            }, null, null, false, false);

            // Auto-login is tried only when the server is not connected and no player is stored.
            // If the network check fails, DisconnectedEvent is queued instead.
            if (!NordadexNetManager.Instance.ServerConnection.IsConnected && PersistenceManager.Persistence.ConnectedPlayer == null)
            {
                WebAction(delegate
                {
                    AutoConnect();
                },
                delegate
                {
                    if (DisconnectedEvent != null)
                    {
                        EventManager.Instance.QueueEvent(DisconnectedEvent);
                    }
                }, null, false, false);
            }
        }

        private void TryConnect()
        {
            Debug.Log($"=== Rest API authenticated : {_restApiAuthenticated} - Server connected : {NordadexNetManager.Instance.ServerConnection.IsConnected}");
            // If this connection raises ConnectedToServerEvent, its handler calls TryConnect
            // again.
            if (!NordadexNetManager.Instance.ServerConnection.IsConnected)
            {
                _authenticationLogic.Connect();
            }

            // Token login needs REST authentication, a server connection and a fetched user. This
            // method runs from both the server-connected handler and the user-found handler, so
            // whichever arrives last starts the login.
            if (_restApiAuthenticated && NordadexNetManager.Instance.ServerConnection.IsConnected && _user != null)
            {
                _authenticationLogic.AuthenticateUserByToken(_user.login_name, _authenticationTokens.access_token);
            }
        }

        #region SERVER_CONNECTING
        private void _AuthenticationLogic_ConnectedToServerEvent()
        {
            Debug.Log("Scalable Server : Connected");
            TryConnect();
        }


        private void _AuthenticationLogic_AuthenticatedEvent(AsyncConnectedRequest asyncConnectedRequest)
        {
            Debug.Log("Scalable Server : Authenticated");

            //Analytics
            if (AnalyticsManager.Instance != null)
                AnalyticsManager.SetUserId(asyncConnectedRequest.player.w_w_w_id.ToString());

            // Only a manual password login shows the success popup. The delegate passed to Show
            // sets Logged and queues AccountManagementEndedEvent; auto-logins skip the popup.
            if (_state == State.EnterPassword)
            {
                Instance.ui.EnterPasswordPopup.Hide();
                Instance.ui.PopupMessage.Show(ScriptLocalization.Account.ACCOUNT_SUCCESSFULLY_LOGGED, delegate
                {
                    _state = State.Logged;
                    EventManager.Instance.QueueEvent(AccountManagementEndedEvent);
                }, null, false, true, false);
            }
            // Queued in every state, so listeners hear about auto-logins as well.
            EventManager.Instance.QueueEvent(AuthenticatedEvent, asyncConnectedRequest.player);
        }

        private void _AuthenticationLogic_AuthenticationErrorEvent(AsyncConnectionErrorRequest asyncConnectionErrorRequest)
        {
            // The server rejected the token, so the REST flag and the saved refresh token are
            // cleared and the next AutoConnect will not reuse the token.
            _restApiAuthenticated = false;
            PersistenceManager.Persistence.Settings.RefreshToken = String.Empty;
            PersistenceManager.Persistence.SaveSettings();

            // The same error code is queued as an event and shown in a popup.
            EventManager.Instance.QueueEvent(AuthenticationErrorEvent, asyncConnectionErrorRequest.code.ToString(), _state == State.AutoLoginRefreshToken || _state == State.AutoLoginSteamToken);
            ui.PopupMessage.Show(asyncConnectionErrorRequest.code.ToString(), null, null, false, true, true);
        }
        #endregion

        /// <summary>
        /// Returns true only when a refresh-token login was started. With onError true while
        /// already in AutoLoginRefreshToken it refuses, so a failed refresh attempt cannot restart
        /// itself.
        /// </summary>
        bool AutoConnect(bool onError = false)
        {
            if (!string.IsNullOrEmpty(PersistenceManager.Persistence.Settings.RefreshToken) && !(_state == State.AutoLoginRefreshToken && onError))
            {
                Debug.Log("REST API : AutoConnect with Refresh Token");
                _state = State.AutoLoginRefreshToken;
                EventManager.Instance.QueueEvent(AuthenticationStartEvent);
                _restAPI.AuthenticationWithRefreshToken(PersistenceManager.Persistence.Settings.RefreshToken);
                return true;
            }
            return false;
        }

        public void ShowAccountManagement()
        {
            // With a player already connected, the user is asked whether to disconnect, and the
            // Disconnect action is passed to that popup.
            if (PersistenceManager.Persistence.ConnectedPlayer != null)
            {
                Instance.ui.PopupMessage.Show(ScriptLocalization.Account.ACCOUNT_WANT_TO_BE_DISCONNECTED, Disconnect, null, true, true, false);
                return;
            }

            // With no saved refresh token the manual flow starts. The question popup appears
            // later, from _restAPI_ConnectionSuccessEvent, once Connect succeeds, since that
            // handler checks for this state.
            if (!AutoConnect())
            {
                _state = State.DoYouHaveAnAccount;
                EventManager.Instance.QueueEvent(AccountManagementStartedEvent);

                WebAction(delegate
                {
                    _authenticationLogic.Connect();
                    _restAPI.Connect();
                }, null, null, true, false);
            }
        }

        /// <summary>
        /// On success runs actionConnectionSuccess, then actionAlways. On failure runs
        /// actionConnectionError, then the no-network popup if asked (both of its buttons call
        /// Cancel), then actionAlways. actionConnectionSuccess is invoked without a null check, so
        /// it must be given.
        /// </summary>
        private void WebAction(Action actionConnectionSuccess, Action actionConnectionError = null, Action actionAlways = null, bool showNoNetworkMessage = true, bool keepBackgroundAfterHiding = true)
        {
            if (Instance == null)
            {
                return;
            }
            Instance.StartCoroutine(WebRequest(
             delegate
             {
                 actionConnectionSuccess.Invoke();
                 if (actionAlways != null)
                     actionAlways.Invoke();
             },
             delegate
             {
                 if (actionConnectionError != null)
                     actionConnectionError.Invoke();

                 if (showNoNetworkMessage)
                 {
                     //Show NO NETWORK
                     Instance.ui.PopupMessage.Show(ScriptLocalization.Account.ACCOUNT_NO_NETWORK, Cancel, Cancel, false, true, false);
                 }
                 if (actionAlways != null)
                     actionAlways.Invoke();
             }));
        }

        /// <summary>
        /// Close action for several popups: it ends the account flow for listeners.
        /// </summary>
        private void Cancel()
        {
            EventManager.Instance.QueueEvent(AccountManagementEndedEvent);
        }

        /// <summary>
        /// Resets only _user and the server-side login; the REST tokens and _state are left as they
        /// are.
        /// </summary>
        private void Disconnect()
        {
            Debug.Log("RESTAPI + Scalable Server : Disconnected");

            if (DisconnectedEvent != null)
            {
                EventManager.Instance.QueueEvent(DisconnectedEvent);
            }

            _user = null;
            _authenticationLogic.Disconnect(true);
        }

        /// <summary>
        /// "No" starts account creation, whose email check below is routed by the AccountCreation
        /// state.
        /// </summary>
        public void DoYouHaveAnAccount_No()
        {
            _state = State.AccountCreation;
            Instance.ui.DoYouHaveAnAccountPopup.Hide();
            Instance.ui.WelcomePopup.Show();
        }

        /// <summary>
        /// "Yes" goes to the login search, whose replies are routed by SearchLoginOrEmail.
        /// </summary>
        public void DoYouHaveAnAccount_Yes()
        {
            _state = State.SearchLoginOrEmail;
            Instance.ui.DoYouHaveAnAccountPopup.Hide();
            Instance.ui.LoginPopup.Show();
        }

        public void Login_Cancel()
        {
            _state = State.DoYouHaveAnAccount;
            Instance.ui.LoginPopup.Hide();
            Instance.ui.DoYouHaveAnAccountPopup.Show("", null, Cancel, true, true, false);
        }

        public void Login_Ok()
        {
            string loginOrEmail = Instance.ui.LoginPopup.uiPopupInputField.InputField.text;
            if (!string.IsNullOrEmpty(loginOrEmail))
            {
                if (Regex.IsMatch(loginOrEmail, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
                {
                    WebAction(delegate
                    {
                        _restAPI.SearchByEmail(_authenticationTokens.access_token, loginOrEmail);
                    }, null, null, true, true);
                }
                else
                {
                    WebAction(delegate
                    {
                        _restAPI.SearchByLogin(_authenticationTokens.access_token, loginOrEmail, false);
                    }, null, null, true, true);
                }
            }
        }

        /// <summary>
        /// Keeps the user for the password step and moves to EnterPassword, the state the
        /// server-authenticated handler checks for its success popup.
        /// </summary>
        void LoginOrMailFound(Common.Plugin.Domain.ApiResponseUser user)
        {
            _state = State.EnterPassword;
            _user = user;
            Instance.ui.LoginPopup.Hide();
            Instance.ui.EnterPasswordPopup.Show();

            PersistenceManager.Persistence.SaveSettings();
        }

        void LoginOrMailNotFound()
        {
            Instance.ui.LoginPopup.uiPopupInputField.ErrorMessage.text = ScriptLocalization.Account.ACCOUNT_LOGIN_OR_EMAIL_NOT_FOUND;
            Instance.ui.LoginPopup.uiPopupInputField.ErrorMessage.gameObject.SetActive(true);
            // The input text is selected again so the user can type over it.
            Instance.ui.LoginPopup.SelectInputFieldContent();
        }

        /// <summary>
        /// Any edit hides a shown error.
        /// </summary>
        public void Login_OnInputChange(string value)
        {
            Instance.ui.LoginPopup.uiPopupInputField.ErrorMessage.gameObject.SetActive(false);
        }

        #region EnterPassword
        /// <summary>
        /// The reply comes back as LostPasswordEmailSentEvent or LostPasswordErrorEvent.
        /// </summary>
        public void EnterPassword_ResetPassword()
        {
            WebAction(delegate
            {
                _restAPI.ResetPassword(_authenticationTokens.access_token, _user.user_id);
            }, null, null, true, true);
        }

        public void EnterPassword_Cancel()
        {
            _state = State.SearchLoginOrEmail;
            // Clearing _user here means a later TryConnect cannot use the abandoned choice.
            _user = null;
            Instance.ui.EnterPasswordPopup.Hide();
            Instance.ui.LoginPopup.Show();
        }

        /// <summary>
        /// Logs in with the found user's login name, not the typed text, so a search by email still
        /// signs in by login name. Success leads to the "me" lookup and then TryConnect.
        /// </summary>
        public void EnterPassword_Ok()
        {
            var password = Instance.ui.EnterPasswordPopup.uiPopupInputField.InputField.text;
            WebAction(delegate
            {
                _restAPI.Authentication(_user.login_name, password);
            }, null, null, true, true);
        }

        public void EnterPassword_OnInputChange(string value)
        {
            Instance.ui.EnterPasswordPopup.uiPopupInputField.ErrorMessage.gameObject.SetActive(false);
        }
        #endregion


        #region Welcome
        public void Welcome_Cancel()
        {
            _state = State.DoYouHaveAnAccount;
            // Back to the first question; the popup is shown directly because the REST connection
            // is already made.
            _user = null;
            Instance.ui.WelcomePopup.Hide();
            Instance.ui.DoYouHaveAnAccountPopup.Show("", null, Cancel, true, true, false);
        }

        public void Welcome_HideErrorMessage()
        {
            Instance.ui.WelcomePopup.uiPopupWelcome.ErrorMessage.gameObject.SetActive(false);
        }

        public void Welcome_SignUP()
        {
            string email = Instance.ui.WelcomePopup.uiPopupWelcome.Email.text;
            // The same email pattern as Login_Ok; invalid input shows an error and sends no
            // request.
            if (!Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
            {
                Instance.ui.WelcomePopup.uiPopupWelcome.ErrorMessage.text = ScriptLocalization.Account.ACCOUNT_EMAIL_INVALID;
                Instance.ui.WelcomePopup.uiPopupWelcome.ErrorMessage.gameObject.SetActive(true);
                return;
            }

            WebAction(delegate
            {
                // Sent in the AccountCreation state: an existing email leads to WelcomeEmailFound,
                // an unknown one to WelcomeContinueAccountCreation.
                _restAPI.SearchByEmail(_authenticationTokens.access_token, email);
            }, null, null, true, true);
        }

        /// <summary>
        /// The email already has an account, so the flow jumps to the password step with that user.
        /// </summary>
        void WelcomeEmailFound(Common.Plugin.Domain.ApiResponseUser user)
        {
            _state = State.EnterPassword;
            _user = user;
            Instance.ui.WelcomePopup.Hide();
            // Copies the email into the login field, so going back through EnterPassword_Cancel
            // shows it there.
            Instance.ui.LoginPopup.uiPopupInputField.InputField.text = Instance.ui.WelcomePopup.uiPopupWelcome.Email.text;
            Instance.ui.EnterPasswordPopup.Show();
        }

        void WelcomeContinueAccountCreation()
        {
            // Setting ChooseLoginName makes the availability replies go to LoginFound and
            // LoginNotFound.
            _state = State.ChooseLoginName;
            Instance.ui.WelcomePopup.Hide();
            Instance.ui.ChooseALoginNamePopup.Show();
        }
        #endregion

        #region ChooseALogin
        /// <summary>
        /// Creates the account with an empty login name. The password comes from this popup; the
        /// email and newsletter choice come from the welcome popup.
        /// </summary>
        public void ChooseALogin_Skip()
        {
            WebAction(delegate
            {
                // Replies come as AccountCreatedEvent or AccountCreationErrorEvent.
                _restAPI.CreateAccount(_authenticationTokens.access_token, string.Empty, ui.ChooseALoginNamePopup.uiPopupChooseALogin.Password.text,
                  ui.WelcomePopup.uiPopupWelcome.Email.text, ui.WelcomePopup.uiPopupWelcome.SubscribeNewsletter.isOn);
            }, null, null, true, true);
        }

        public void ChooseALogin_OK()
        {
            WebAction(delegate
            {
                _restAPI.CreateAccount(_authenticationTokens.access_token, ui.ChooseALoginNamePopup.uiPopupChooseALogin.Login.text,
                    ui.ChooseALoginNamePopup.uiPopupChooseALogin.Password.text, ui.WelcomePopup.uiPopupWelcome.Email.text, ui.WelcomePopup.uiPopupWelcome.SubscribeNewsletter.isOn);
            }, null, null, true, true);
        }


        public void ChooseALogin_HideErrorMessage()
        {
            ui.ChooseALoginNamePopup.uiPopupChooseALogin.ErrorMessage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each edit sends an availability query for the login field's current text, not for value,
        /// and the reply toggles the validate button.
        /// </summary>
        public void ChooseALogin_OnInputChange(string value)
        {
            WebAction(delegate
            {
                _restAPI.SearchByLogin(_authenticationTokens.access_token, ui.ChooseALoginNamePopup.uiPopupChooseALogin.Login.text, false);
            }, null, null, true, true);
        }

        /// <summary>
        /// The name is taken: show that mark and disable the validate button.
        /// </summary>
        void LoginFound(Common.Plugin.Domain.ApiResponseUser user)
        {
            ui.ChooseALoginNamePopup.uiPopupChooseALogin.LoginFound.gameObject.SetActive(true);
            ui.ChooseALoginNamePopup.uiPopupChooseALogin.LoginNotFound.gameObject.SetActive(false);
            ui.ChooseALoginNamePopup.uiStandard.ValidateButton.interactable = false;
        }

        /// <summary>
        /// The name is free: show that mark and enable the validate button.
        /// </summary>
        void LoginNotFound()
        {
            ui.ChooseALoginNamePopup.uiPopupChooseALogin.LoginFound.gameObject.SetActive(false);
            ui.ChooseALoginNamePopup.uiPopupChooseALogin.LoginNotFound.gameObject.SetActive(true);
            ui.ChooseALoginNamePopup.uiStandard.ValidateButton.interactable = true;
        }
        #endregion

        #region NordadexNetAPI
        private void _restAPI_ConnectionSuccessEvent(AuthenticationTokens authenticationTokens)
        {
            // Tokens are kept and the question shown only in the DoYouHaveAnAccount state; in any
            // other state the connection result is dropped.
            if (_state == State.DoYouHaveAnAccount)
            {
                _authenticationTokens = authenticationTokens;
                Instance.ui.DoYouHaveAnAccountPopup.Show("", null, Cancel, true, true, false);
            }
        }

        /// <summary>
        /// One login event serves two steps: the login search moves on to the password, while
        /// login-name choice only updates the availability marks.
        /// </summary>
        private void _restAPI_LoginFoundEvent(Common.Plugin.Domain.ApiResponseUser user)
        {
            if (_state == State.SearchLoginOrEmail)
            {
                LoginOrMailFound(user);
            }
            else if (_state == State.ChooseLoginName)
            {
                LoginFound(user);
            }
        }

        private void _restAPI_LoginNotFoundEvent()
        {
            if (_state == State.SearchLoginOrEmail)
            {
                LoginOrMailNotFound();
            }
            else if (_state == State.ChooseLoginName)
            {
                LoginNotFound();
            }
        }

        /// <summary>
        /// Email results serve the login search and the welcome sign-up email check.
        /// </summary>
        private void _restAPI_EmailFoundEvent(Common.Plugin.Domain.ApiResponseUser user)
        {
            if (_state == State.SearchLoginOrEmail)
            {
                LoginOrMailFound(user);
            }
            else if (_state == State.AccountCreation)
            {
                WelcomeEmailFound(user);
            }
        }

        private void _restAPI_EmailNotFoundEvent()
        {
            if (_state == State.SearchLoginOrEmail)
            {
                LoginOrMailNotFound();
            }
            else if (_state == State.AccountCreation)
            {
                WelcomeContinueAccountCreation();
            }
        }

        /// <summary>
        /// After storing tokens, fetches "me"; its arrival in _restAPI_UserFoundEvent calls
        /// TryConnect.
        /// </summary>
        private void _restAPI_AuthenticationSuccessEvent(AuthenticationTokens authenticationTokens, RestAPI.Partner partner)
        {
            Debug.Log("REST API : Authenticated");
            _authenticationTokens = authenticationTokens;
            _restApiAuthenticated = true;
            WebAction(delegate
            {
                _restAPI.SearchUserById(authenticationTokens.access_token, "me");
            }, null, null, true, true);
            // The refresh token is saved so a later AutoConnect can log in without a password.
            PersistenceManager.Persistence.Settings.RefreshToken = authenticationTokens.refresh_token;
            PersistenceManager.Persistence.SaveSettings();
        }

        private void _restAPI_AuthenticationErrorEvent(Common.Plugin.Domain.ApiResponseError error)
        {
            // A refresh-token failure clears the token, and AutoConnect(true) then returns false
            // because the token is now empty, so the error below is still shown.
            if (_state == State.AutoLoginRefreshToken)
            {
                Debug.Log("RESTAPI : Authentication error with refresh token");
                PersistenceManager.Persistence.Settings.RefreshToken = String.Empty;
                PersistenceManager.Persistence.SaveSettings();

                if (AutoConnect(true))
                {
                    return;
                }
            }
            else if (_state == State.AutoLoginSteamToken)
            {
                // Nothing is shown and no event is queued for this state.
                Debug.Log("RESTAPI : Authentication error with steam token");
                return;
            }
            // The text is looked up by a key built from the error code, e.g. code 12 gives
            // "Account/ACCOUNT_ERROR_12".
            string message = ScriptLocalization.Get("Account/ACCOUNT_ERROR_" + error.error_code);
            Instance.ui.EnterPasswordPopup.uiPopupInputField.ErrorMessage.text = message;
            Instance.ui.EnterPasswordPopup.uiPopupInputField.ErrorMessage.gameObject.SetActive(true);
            Instance.ui.EnterPasswordPopup.SelectInputFieldContent();

            // The bool can only be true here on the refresh-token path, since the other auto-login
            // state returned above.
            EventManager.Instance.QueueEvent(AuthenticationErrorEvent, message, _state == State.AutoLoginRefreshToken || _state == State.AutoLoginSteamToken);
        }

        private void _restAPI_AccountCreatedEvent(Common.Plugin.Domain.ApiResponseUser user)
        {
            Instance.ui.ChooseALoginNamePopup.Hide();
            // Closing the confirmation popup calls Cancel, which ends the flow.
            Instance.ui.PopupMessage.Show(ScriptLocalization.Account.ACCOUNT_CONFIRMATION_EMAIL_SENT, Cancel, null, false, true, false);
            // Analytics is skipped when no AnalyticsManager instance exists.
            AnalyticsManager.Instance?.CreateNordadexNetAccount(ui.WelcomePopup.uiPopupWelcome.SubscribeNewsletter.isOn);
        }

        /// <summary>
        /// Shows the localized error in the choose-login popup, which stays open.
        /// </summary>
        private void _restAPI_AccountCreationErrorEvent(Common.Plugin.Domain.ApiResponseError error)
        {
            string message = ScriptLocalization.Get("Account/ACCOUNT_ERROR_" + error.error_code);
            Instance.ui.ChooseALoginNamePopup.uiPopupChooseALogin.ErrorMessage.text = message;
            Instance.ui.ChooseALoginNamePopup.uiPopupChooseALogin.ErrorMessage.gameObject.SetActive(true);
        }

        private void _restAPI_LostPasswordEmailSentEvent()
        {
            Instance.ui.EnterPasswordPopup.Hide();
            // Once the popup is closed, the password step is shown again with its state restored.
            Instance.ui.PopupMessage.Show(ScriptLocalization.Account.ACCOUNT_RETRIEVE_EMAIL_SENT, delegate { _state = State.EnterPassword; Instance.ui.EnterPasswordPopup.Show(); }, null, false, true, false);
        }

        private void _restAPI_LostPasswordErrorEvent(Common.Plugin.Domain.ApiResponseError error)
        {
            // Uses the same key scheme as the other error handlers.
            string message = ScriptLocalization.Get("Account/ACCOUNT_ERROR_" + error.error_code);
            Instance.ui.EnterPasswordPopup.uiPopupInputField.ErrorMessage.text = message;
            Instance.ui.EnterPasswordPopup.uiPopupInputField.ErrorMessage.gameObject.SetActive(true);
            Instance.ui.EnterPasswordPopup.SelectInputFieldContent();
        }

        private void _restAPI_UserFoundEvent(Common.Plugin.Domain.ApiResponseUser dataUser)
        {
            // The user fetched after REST authentication, the last input TryConnect needs.
            _user = dataUser;
            TryConnect();
        }

        private void _restAPI_ErrorEvent(Common.Plugin.Domain.ApiResponseError error)
        {
            // General REST errors are shown only during the login search; in other states they are
            // dropped.
            if (_state == State.SearchLoginOrEmail)
            {
                string message = ScriptLocalization.Get("Account/ACCOUNT_ERROR_" + error.error_code);
                Instance.ui.LoginPopup.uiPopupInputField.ErrorMessage.text = message;
                Instance.ui.LoginPopup.uiPopupInputField.ErrorMessage.gameObject.SetActive(true);
                Instance.ui.LoginPopup.SelectInputFieldContent();
            }
        }
        #endregion


        private void OnDestroy()
        {
            // Removes exactly the handlers added in Start before AuthenticationLogic is disposed.
            _restAPI.AccountCreatedEvent -= _restAPI_AccountCreatedEvent;
            _restAPI.AccountCreationErrorEvent -= _restAPI_AccountCreationErrorEvent;
            _restAPI.AuthenticationErrorEvent -= _restAPI_AuthenticationErrorEvent;
            _restAPI.AuthenticationSuccessEvent -= _restAPI_AuthenticationSuccessEvent;
            _restAPI.ConnectionSuccessEvent -= _restAPI_ConnectionSuccessEvent;
            _restAPI.EmailFoundEvent -= _restAPI_EmailFoundEvent;
            _restAPI.EmailNotFoundEvent -= _restAPI_EmailNotFoundEvent;
            _restAPI.LoginFoundEvent -= _restAPI_LoginFoundEvent;
            _restAPI.LoginNotFoundEvent -= _restAPI_LoginNotFoundEvent;
            _restAPI.LostPasswordEmailSentEvent -= _restAPI_LostPasswordEmailSentEvent;
            _restAPI.LostPasswordErrorEvent -= _restAPI_LostPasswordErrorEvent;
            _restAPI.UserFoundEvent -= _restAPI_UserFoundEvent;
            _restAPI.ErrorEvent -= _restAPI_ErrorEvent;

            _authenticationLogic.ConnectedToServerEvent -= _AuthenticationLogic_ConnectedToServerEvent;
            _authenticationLogic.AuthenticatedEvent -= _AuthenticationLogic_AuthenticatedEvent;
            _authenticationLogic.AuthenticationErrorEvent -= _AuthenticationLogic_AuthenticationErrorEvent;
            _authenticationLogic.Dispose();
        }
        #region Classes
        /// <summary>
        /// Serializable so Unity shows and stores these popup references in the inspector.
        /// </summary>
        [Serializable]
        public class UI
        {
            public Popup DoYouHaveAnAccountPopup;
            public PopupInputField LoginPopup;
            public PopupInputField EnterPasswordPopup;
            public PopupChooseALogin ChooseALoginNamePopup;
            public PopupWelcome WelcomePopup;
            public Popup PopupMessage;
        }
        #endregion

        /// <summary>
        /// Steps of the flow; REST replies are routed by comparing _state with these values.
        /// </summary>
        private enum State
        {
            None,
            AutoLoginRefreshToken,
            AutoLoginSteamToken,
            DoYouHaveAnAccount,
            SearchLoginOrEmail,
            EnterPassword,
            Logged,
            AccountCreation,
            ChooseLoginName
        }
    }
}
