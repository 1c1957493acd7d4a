using System;

namespace RentaBex.Common.Plugin.Domain
{
    /// <summary>An error as the sign-in service returns it; <c>error_code</c> names the text <c>Account/ACCOUNT_ERROR_&lt;error_code&gt;</c>.</summary>
    [Serializable]
    public class ApiResponseError
    {
        /// <summary>
        /// The field name must match the JSON key. Renaming it breaks parsing.
        /// </summary>
        public string error_code;
    }
}
