using System;

namespace RentaBex.Common.Plugin.Domain.Data
{
    /// <summary>A debug account of the game server, listed in the inspector of AuthenticationView.</summary>
    [Serializable]
    public class TestUser
    {
        /// <summary>
        /// Serialized fields: renaming one loses the values set in the inspector.
        /// </summary>
        public string name;

        public string Login;

        public string Password;
    }
}
