/*
 * Carries the single error code of a failed sign-in, as protobuf field 1.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Answer to a sign-in to the game server that failed.</summary>
    [ProtoContract(Name = "AsyncConnectionErrorRequest")]
    public class AsyncConnectionErrorRequest
    {
        /// <summary>
        /// If the code is never set, it keeps the C# default of 0, which none of the listed codes
        /// uses.
        /// </summary>
        [ProtoMember(1)]
        public ConnectionError code { get; set; }

        /// <summary>
        /// Each value is pinned with ProtoEnum to the same number as its C# value. The numbers run
        /// from 1 to 5, so 0 matches no name.
        /// </summary>
        [ProtoContract(Name = "ConnectionError")]
        public enum ConnectionError
        {
            [ProtoEnum(Name = "UNKNOWN_PLAYER", Value = 1)]
            UNKNOWN_PLAYER = 1,

            [ProtoEnum(Name = "BAD_CREDENTIALS", Value = 2)]
            BAD_CREDENTIALS = 2,

            [ProtoEnum(Name = "DUPLICATE_SESSION", Value = 3)]
            DUPLICATE_SESSION = 3,

            [ProtoEnum(Name = "MAINTENANCE_MODE", Value = 4)]
            MAINTENANCE_MODE = 4,

            [ProtoEnum(Name = "OUTDATED_CLIENT", Value = 5)]
            OUTDATED_CLIENT = 5
        }
    }
}
