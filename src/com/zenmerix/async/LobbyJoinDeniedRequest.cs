/*
 * Names the game a join attempt targeted and the reason it was refused, as a JoinError code.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Answer to a lobby join request that the server refused.</summary>
    [ProtoContract(Name = "LobbyJoinDeniedRequest")]
    public class LobbyJoinDeniedRequest
    {
        /// <summary>
        /// Id of the game the join attempt targeted.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>
        /// If this field is never set, it keeps the C# default 0, which no JoinError member names.
        /// </summary>
        [ProtoMember(2)]
        public JoinError cause { get; set; }

        /// <summary>
        /// Wire values run from 1 through 5, and each ProtoEnum Value matches its C# value.
        /// </summary>
        [ProtoContract(Name = "JoinError")]
        public enum JoinError
        {
            [ProtoEnum(Name = "UNKNOWN_GAME", Value = 1)]
            UNKNOWN_GAME = 1,

            [ProtoEnum(Name = "GAME_FULL", Value = 2)]
            GAME_FULL = 2,

            [ProtoEnum(Name = "WRONG_PASSWORD", Value = 3)]
            WRONG_PASSWORD = 3,

            [ProtoEnum(Name = "GAME_STARTED", Value = 4)]
            GAME_STARTED = 4,

            [ProtoEnum(Name = "ALREADY_IN_GAME", Value = 5)]
            ALREADY_IN_GAME = 5
        }
    }
}
