// The client of the account (sign-in) web service at BaseAddress. Requests and replies are JSON (UTF-8).
// Every request but POST /oauth/token carries "Authorization: Bearer <access_token>".
//
//   POST /oauth/token  {"grant_type":"client_credentials"}                       200 {"access_token"}                   Connect
//   POST /oauth/token  {"grant_type":"password","login_name","password"}          200 {"access_token","refresh_token"}   Authentication
//   POST /oauth/token  {"grant_type":"refresh_token","refresh_token"}             200 {"access_token","refresh_token"}   AuthenticationWithRefreshToken
//   GET  /users?login_name=<login>[&partial=true]                                 200 user | 404                         SearchByLogin
//   GET  /users?email=<e-mail>                                                    200 user | 404                         SearchByEmail
//   GET  /users/<user_id>   ("me": the account of the access token)               200 user                               SearchUserById
//   POST /users  {"login_name","password","email","newsletter"}                   201 user                               CreateAccount, then
//   POST /users/<user_id>/confirmation                                            204 (sends the confirmation e-mail)
//   POST /users/<user_id>/password_reset                                          204 (sends the password reset e-mail)  ResetPassword
//
// A user is {"user_id": int, "login_name": string, "email": string}. A failed request answers 4xx/5xx with
// {"error_code": "<CODE>"}; the views show the text "Account/ACCOUNT_ERROR_<CODE>". When no reply comes
// (service unreachable, time-out) the client reports the code NETWORK.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using RentaBex.Common.Plugin.Domain;
using RentaBex.Common.Plugin.Manager.Event;

namespace RentaBex.Common.Plugin.Network
{
    /// <summary>Client of the account web service: each method sends one request and its reply raises an event on the main thread.</summary>
    public class RestAPI
    {
        /// <summary>Who issued the tokens of a sign-in.</summary>
        public enum Partner
        {
            Nordadex,
            Steam,
        }

        /// <summary>
        /// Reported when no HTTP reply came at all (status 0), so the views can tell it apart from
        /// an error the service sent.
        /// </summary>
        private const string NetworkErrorCode = "NETWORK";

        /// <summary>
        /// IncludeFields is needed because the request and reply types use public fields, which
        /// System.Text.Json skips by default. Without it every token and user field stays null.
        /// There is no naming policy, so field names must equal the JSON keys.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// A reply slower than 15 seconds ends in TaskCanceledException, which Send turns into the
        /// NETWORK code.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        /// <summary>The environment variable that points the client at another account service ("http://host:port").</summary>
        public const string AddressVariable = "BANG_SIGNIN_SERVICE";

        /// <summary>Where the account service listens: <see cref="AddressVariable"/>, else this machine.</summary>
        public string BaseAddress { get; set; } = Environment.GetEnvironmentVariable(AddressVariable) ?? "http://127.0.0.1:8021";

        public event Action<AuthenticationTokens> ConnectionSuccessEvent;
        public event Action<AuthenticationTokens, Partner> AuthenticationSuccessEvent;
        public event Action<ApiResponseError> AuthenticationErrorEvent;
        public event Action<ApiResponseUser> LoginFoundEvent;
        public event Action LoginNotFoundEvent;
        public event Action<ApiResponseUser> EmailFoundEvent;
        public event Action EmailNotFoundEvent;
        public event Action<ApiResponseUser> UserFoundEvent;
        public event Action<ApiResponseUser> AccountCreatedEvent;
        public event Action<ApiResponseError> AccountCreationErrorEvent;
        public event Action LostPasswordEmailSentEvent;
        public event Action<ApiResponseError> LostPasswordErrorEvent;
        public event Action<ApiResponseError> ErrorEvent;

        /// <summary>Gets the application's access token, with which the accounts are searched and created.</summary>
        public void Connect()
        {
            // Read here on the calling thread. The reply callback runs on a pool thread and only
            // queues events for the main thread.
            EventManager events = EventManager.Instance;
            var body = new Dictionary<string, object> { { "grant_type", "client_credentials" } };
            // No access token: the token endpoint is sent without an Authorization header.
            Send(HttpMethod.Post, "/oauth/token", null, body, reply =>
            {
                if (reply.IsSuccess)
                    events.QueueEvent(ConnectionSuccessEvent, reply.Read<AuthenticationTokens>());
                else
                    events.QueueEvent(ErrorEvent, reply.Error());
            });
        }

        public void Authentication(string login, string password)
        {
            var body = new Dictionary<string, object> { { "grant_type", "password" }, { "login_name", login }, { "password", password } };
            RequestTokens(body);
        }

        public void AuthenticationWithRefreshToken(string refreshToken)
        {
            var body = new Dictionary<string, object> { { "grant_type", "refresh_token" }, { "refresh_token", refreshToken } };
            RequestTokens(body);
        }

        public void SearchByLogin(string accessToken, string login, bool partialMatch)
        {
            EventManager events = EventManager.Instance;
            // Escaped so that a login with spaces, '&' or '=' stays one query value. A null login
            // searches for the empty string.
            string path = "/users?login_name=" + Uri.EscapeDataString(login ?? string.Empty) + (partialMatch ? "&partial=true" : string.Empty);
            Send(HttpMethod.Get, path, accessToken, null, reply =>
            {
                if (reply.IsSuccess)
                    events.QueueEvent(LoginFoundEvent, reply.Read<ApiResponseUser>());
                else if (reply.StatusCode == 404)
                    events.QueueEvent(LoginNotFoundEvent);
                else
                    events.QueueEvent(ErrorEvent, reply.Error());
            });
        }

        public void SearchByEmail(string accessToken, string email)
        {
            EventManager events = EventManager.Instance;
            string path = "/users?email=" + Uri.EscapeDataString(email ?? string.Empty);
            Send(HttpMethod.Get, path, accessToken, null, reply =>
            {
                if (reply.IsSuccess)
                    events.QueueEvent(EmailFoundEvent, reply.Read<ApiResponseUser>());
                else if (reply.StatusCode == 404)
                    events.QueueEvent(EmailNotFoundEvent);
                else
                    events.QueueEvent(ErrorEvent, reply.Error());
            });
        }

        /// <summary>Reads an account; the id "me" reads the account signed in with <paramref name="accessToken"/>.</summary>
        public void SearchUserById(string accessToken, string id)
        {
            EventManager events = EventManager.Instance;
            // id must not be null. Uri.EscapeDataString throws on null, here on the calling
            // thread.
            Send(HttpMethod.Get, "/users/" + Uri.EscapeDataString(id), accessToken, null, reply =>
            {
                if (reply.IsSuccess)
                    events.QueueEvent(UserFoundEvent, reply.Read<ApiResponseUser>());
                else
                    events.QueueEvent(ErrorEvent, reply.Error());
            });
        }

        /// <summary>Creates an account (an empty login lets the service choose one), then has the confirmation e-mail sent.</summary>
        public void CreateAccount(string accessToken, string login, string password, string email, bool newsletter)
        {
            EventManager events = EventManager.Instance;
            var body = new Dictionary<string, object>
            {
                { "login_name", login ?? string.Empty }, { "password", password }, { "email", email }, { "newsletter", newsletter }
            };
            Send(HttpMethod.Post, "/users", accessToken, body, reply =>
            {
                if (!reply.IsSuccess)
                {
                    events.QueueEvent(AccountCreationErrorEvent, reply.Error());
                    return;
                }

                ApiResponseUser user = reply.Read<ApiResponseUser>();
                // The confirmation e-mail is requested only once the account exists. If this
                // request fails, AccountCreationErrorEvent is raised although the account was
                // created. AccountCreatedEvent needs both requests to succeed.
                Send(HttpMethod.Post, "/users/" + user.user_id + "/confirmation", accessToken, null, confirmation =>
                {
                    if (confirmation.IsSuccess)
                        events.QueueEvent(AccountCreatedEvent, user);
                    else
                        events.QueueEvent(AccountCreationErrorEvent, confirmation.Error());
                });
            });
        }

        /// <summary>Has the password reset e-mail sent to the account's address.</summary>
        public void ResetPassword(string accessToken, int userId)
        {
            EventManager events = EventManager.Instance;
            Send(HttpMethod.Post, "/users/" + userId + "/password_reset", accessToken, null, reply =>
            {
                if (reply.IsSuccess)
                    events.QueueEvent(LostPasswordEmailSentEvent);
                else
                    events.QueueEvent(LostPasswordErrorEvent, reply.Error());
            });
        }

        /// <summary>
        /// Every sign-in through this client is tagged Partner.Nordadex.
        /// </summary>
        private void RequestTokens(Dictionary<string, object> body)
        {
            EventManager events = EventManager.Instance;
            Send(HttpMethod.Post, "/oauth/token", null, body, reply =>
            {
                if (reply.IsSuccess)
                    events.QueueEvent(AuthenticationSuccessEvent, reply.Read<AuthenticationTokens>(), Partner.Nordadex);
                else
                    events.QueueEvent(AuthenticationErrorEvent, reply.Error());
            });
        }

        /// <summary>Sends a request in the background and hands its reply to <paramref name="onReply"/> (off the main thread).</summary>
        private void Send(HttpMethod method, string path, string accessToken, object body, Action<Reply> onReply)
        {
            var request = new HttpRequestMessage(method, BaseAddress.TrimEnd('/') + path);
            if (!string.IsNullOrEmpty(accessToken))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            if (body != null)
                request.Content = new StringContent(JsonSerializer.Serialize(body, JsonOptions), Encoding.UTF8, "application/json");

            // Send returns at once. Replies to several calls can come back in any order.
            Task.Run(async () =>
            {
                Reply reply;
                try
                {
                    // The body is read inside the using, before the response is disposed.
                    using (HttpResponseMessage response = await _httpClient.SendAsync(request).ConfigureAwait(false))
                    {
                        reply = new Reply((int)response.StatusCode, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                    }
                }
                catch (Exception exception) when (exception is HttpRequestException || exception is TaskCanceledException)
                {
                    // Status 0 means no reply. Error() maps it to NETWORK.
                    reply = new Reply(0, null);
                }
                finally
                {
                    // Disposed whether or not a reply came. An HttpRequestMessage cannot be sent
                    // twice, so each Send builds its own.
                    request.Dispose();
                }

                try
                {
                    // A malformed body makes Read throw JsonException inside the callback. It is
                    // logged, and no event is raised for that request.
                    onReply(reply);
                }
                catch (JsonException exception)
                {
                    UnityEngine.Debug.LogError("REST API : unreadable reply to " + method + " " + path + " : " + exception.Message);
                }
            });
        }

        /// <summary>A reply: its HTTP status (0 when none came) and its body.</summary>
        private sealed class Reply
        {
            public readonly int StatusCode;
            private readonly string _body;

            public Reply(int statusCode, string body)
            {
                StatusCode = statusCode;
                _body = body;
            }

            public bool IsSuccess
            {
                // Only 2xx counts. Status 0 (no reply) is a failure.
                get { return StatusCode >= 200 && StatusCode < 300; }
            }

            public T Read<T>() where T : class, new()
            {
                // An empty body, such as a 204's, gives a default-constructed object instead of a
                // parse error.
                return string.IsNullOrEmpty(_body) ? new T() : JsonSerializer.Deserialize<T>(_body, JsonOptions);
            }

            public ApiResponseError Error()
            {
                // Order: no reply, then the body's error_code, then "HTTP_<status>". For example,
                // a 502 with an HTML body gives "HTTP_502".
                if (StatusCode == 0)
                    return new ApiResponseError { error_code = NetworkErrorCode };

                ApiResponseError error = null;
                try
                {
                    error = Read<ApiResponseError>();
                }
                catch (JsonException)
                {
                }
                if (error == null || string.IsNullOrEmpty(error.error_code))
                    error = new ApiResponseError { error_code = "HTTP_" + StatusCode };
                return error;
            }
        }
    }
}
