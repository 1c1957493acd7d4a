using System;

namespace RentaBex.Common.Plugin.Network
{
    /// <summary>The tokens the sign-in service gives: the access token goes with each request, the refresh token signs in again.</summary>
    [Serializable]
    public class AuthenticationTokens
    {
        public string access_token;

        /// <summary>
        /// Stays null after Connect, whose client-credentials reply carries only the access token.
        /// </summary>
        public string refresh_token;
    }
}
