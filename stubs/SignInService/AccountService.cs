// Stands in for the account (sign-in) web service that RestAPI talks to: the same routes, on loopback, with the
// accounts and tokens in memory. E-mails are kept in Mails (and printed), not sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace SignInService
{
    /// <summary>
    /// The routes of RestAPI (see its header): POST /oauth/token, GET /users?login_name=|email=, GET /users/&lt;id&gt;|me,
    /// POST /users, POST /users/&lt;id&gt;/confirmation, POST /users/&lt;id&gt;/password_reset. Errors answer
    /// {"error_code"}: UNKNOWN_LOGIN and WRONG_PASSWORD (sign-in), INVALID_REFRESH_TOKEN, INVALID_TOKEN (401),
    /// LOGIN_TAKEN and EMAIL_TAKEN (account creation), USER_NOT_FOUND.
    /// </summary>
    public class AccountService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Account> _accounts = new List<Account>();
        // Access tokens: the account each was given to (null: the application's own token).
        private readonly Dictionary<string, Account> _accessTokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> _refreshTokens = new Dictionary<string, Account>();
        private readonly object _lock = new object();

        public AccountService(int port)
        {
            BaseAddress = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseAddress + "/");
        }

        public string BaseAddress { get; }

        /// <summary>The e-mails the service would have sent, oldest first.</summary>
        public List<Mail> Mails { get; } = new List<Mail>();

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception exception) when (exception is HttpListenerException || exception is ObjectDisposedException)
                {
                    return;
                }
                int status;
                object body;
                lock (_lock)
                {
                    status = Answer(context.Request, out body);
                }
                Reply(context.Response, status, body);
            }
        }

        private int Answer(HttpListenerRequest request, out object body)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            JsonObject json = ReadBody(request);
            body = null;

            if (request.HttpMethod == "POST" && path[0] == "oauth" && path.Length == 2 && path[1] == "token")
            {
                return Token(json, out body);
            }
            if (path[0] != "users")
            {
                return Error(404, "NOT_FOUND", out body);
            }

            string bearer = request.Headers["Authorization"];
            string token = bearer != null && bearer.StartsWith("Bearer ") ? bearer.Substring(7) : null;
            if (token == null || !_accessTokens.TryGetValue(token, out Account caller))
            {
                return Error(401, "INVALID_TOKEN", out body);
            }

            if (request.HttpMethod == "GET" && path.Length == 1)
            {
                string login = request.QueryString["login_name"];
                string email = request.QueryString["email"];
                Account found = login != null ? FindByLogin(login) : FindByEmail(email);
                return found == null ? Error(404, "USER_NOT_FOUND", out body) : Ok(200, found.ToUser(), out body);
            }
            if (request.HttpMethod == "POST" && path.Length == 1)
            {
                return Create(json, out body);
            }

            Account account = path[1] == "me" ? caller : _accounts.Find(a => a.Id.ToString() == path[1]);
            if (account == null)
            {
                return Error(404, "USER_NOT_FOUND", out body);
            }
            if (request.HttpMethod == "GET" && path.Length == 2)
            {
                return Ok(200, account.ToUser(), out body);
            }
            if (request.HttpMethod == "POST" && path.Length == 3 && (path[2] == "confirmation" || path[2] == "password_reset"))
            {
                var mail = new Mail { Kind = path[2], To = account.Email, LoginName = account.LoginName };
                Mails.Add(mail);
                Console.WriteLine("Sign-in service stand-in: kept " + mail);
                return 204;
            }
            return Error(404, "NOT_FOUND", out body);
        }

        private int Token(JsonObject json, out object body)
        {
            string grantType = (string)json["grant_type"];
            Account account = null;
            if (grantType == "client_credentials")
            {
                return Ok(200, new Dictionary<string, string> { { "access_token", NewToken(_accessTokens, null) } }, out body);
            }
            if (grantType == "password")
            {
                string login = (string)json["login_name"] ?? string.Empty;
                account = FindByLogin(login) ?? FindByEmail(login);
                if (account == null)
                {
                    return Error(400, "UNKNOWN_LOGIN", out body);
                }
                if (account.Password != (string)json["password"])
                {
                    return Error(400, "WRONG_PASSWORD", out body);
                }
            }
            else if (grantType == "refresh_token")
            {
                string refreshToken = (string)json["refresh_token"] ?? string.Empty;
                if (!_refreshTokens.TryGetValue(refreshToken, out account))
                {
                    return Error(400, "INVALID_REFRESH_TOKEN", out body);
                }
                _refreshTokens.Remove(refreshToken);
            }
            else
            {
                return Error(400, "UNSUPPORTED_GRANT_TYPE", out body);
            }
            var tokens = new Dictionary<string, string>
            {
                { "access_token", NewToken(_accessTokens, account) }, { "refresh_token", NewToken(_refreshTokens, account) }
            };
            return Ok(200, tokens, out body);
        }

        private int Create(JsonObject json, out object body)
        {
            string login = (string)json["login_name"];
            string email = (string)json["email"] ?? string.Empty;
            if (FindByEmail(email) != null)
            {
                return Error(409, "EMAIL_TAKEN", out body);
            }
            if (string.IsNullOrEmpty(login))
            {
                // No login chosen (the player skipped it): one made from the address.
                string stem = email.Split('@')[0];
                login = stem;
                for (int i = 2; FindByLogin(login) != null; i++)
                {
                    login = stem + i;
                }
            }
            else if (FindByLogin(login) != null)
            {
                return Error(409, "LOGIN_TAKEN", out body);
            }
            var account = new Account { Id = _accounts.Count + 1, LoginName = login, Email = email, Password = (string)json["password"] };
            _accounts.Add(account);
            return Ok(201, account.ToUser(), out body);
        }

        private Account FindByLogin(string login)
        {
            return _accounts.Find(a => string.Equals(a.LoginName, login, StringComparison.OrdinalIgnoreCase));
        }

        private Account FindByEmail(string email)
        {
            return _accounts.Find(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        private static string NewToken(Dictionary<string, Account> tokens, Account account)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = account;
            return token;
        }

        private static int Ok(int status, object reply, out object body)
        {
            body = reply;
            return status;
        }

        private static int Error(int status, string errorCode, out object body)
        {
            body = new Dictionary<string, string> { { "error_code", errorCode } };
            return status;
        }

        private static JsonObject ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject ?? new JsonObject();
            }
        }

        private static void Reply(HttpListenerResponse response, int status, object body)
        {
            response.StatusCode = status;
            if (body != null)
            {
                byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(body);
                response.ContentType = "application/json";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }

        private class Account
        {
            public int Id;
            public string LoginName;
            public string Email;
            public string Password;

            public Dictionary<string, object> ToUser()
            {
                return new Dictionary<string, object> { { "user_id", Id }, { "login_name", LoginName }, { "email", Email } };
            }
        }
    }
}
