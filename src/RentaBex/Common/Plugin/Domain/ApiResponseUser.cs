using System;

namespace RentaBex.Common.Plugin.Domain
{
    /// <summary>An account as the sign-in service returns it.</summary>
    [Serializable]
    public class ApiResponseUser
    {
        /// <summary>
        /// Field names must match the JSON keys. Renaming them breaks parsing.
        /// </summary>
        public int user_id;

        public string login_name;
    }
}
