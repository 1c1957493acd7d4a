using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Signs in to the game server, with a password or with the account service's access token.</summary>
    [ProtoContract(Name = "AsyncAuthRequest")]
    public class AsyncAuthRequest
    {
        [ProtoMember(1)]
        public string login_name { get; set; }

        [ProtoMember(2)]
        public string password { get; set; }

        /// <summary>
        /// Null strings are not written, so whichever of password and access_token is null stays
        /// off the wire.
        /// </summary>
        [ProtoMember(3)]
        public string access_token { get; set; }

        [ProtoContract(Name = "UserAgent")]
        public class UserAgent
        {
        }
    }
}
