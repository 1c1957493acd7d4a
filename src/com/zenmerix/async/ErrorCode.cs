/*
 * Lists the error codes a protobuf message can carry; each member's ProtoEnum Name and Value equal
 * its C# name and number, running 1 to 17 without gaps.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name="ErrorCode")]
    public enum ErrorCode
    {

        /// <summary>
        /// Numbering starts at 1, so default(ErrorCode), which is 0, names no code.
        /// </summary>
        [ProtoEnum(Name="NOT_YOUR_TURN", Value=1)]
        NOT_YOUR_TURN = 1,

        [ProtoEnum(Name="UNKNOWN_PLAYER", Value=2)]
        UNKNOWN_PLAYER = 2,

        [ProtoEnum(Name="UNKNOWN_GAME", Value=3)]
        UNKNOWN_GAME = 3,

        [ProtoEnum(Name="MAINTENANCE_MODE", Value=4)]
        MAINTENANCE_MODE = 4,

        [ProtoEnum(Name="TOO_MANY_OFFERS", Value=5)]
        TOO_MANY_OFFERS = 5,

        [ProtoEnum(Name="UNKNOWN_DEVICE_TOKEN", Value=6)]
        UNKNOWN_DEVICE_TOKEN = 6,

        [ProtoEnum(Name="YOU_FORFEITED", Value=7)]
        YOU_FORFEITED = 7,

        [ProtoEnum(Name="YOU_RAN_OUT_OF_TIME", Value=8)]
        YOU_RAN_OUT_OF_TIME = 8,

        [ProtoEnum(Name="YOU_LEFT", Value=9)]
        YOU_LEFT = 9,

        [ProtoEnum(Name="PLAYER_ALREADY_IN_LOBBY", Value=10)]
        PLAYER_ALREADY_IN_LOBBY = 10,

        [ProtoEnum(Name="NOT_YOUR_INVITATION", Value=11)]
        NOT_YOUR_INVITATION = 11,

        [ProtoEnum(Name="CURRENT_PLAYER_IS_BOT", Value=12)]
        CURRENT_PLAYER_IS_BOT = 12,

        [ProtoEnum(Name="INVITATION_DENIED", Value=13)]
        INVITATION_DENIED = 13,

        [ProtoEnum(Name="BAD_REQUEST", Value=14)]
        BAD_REQUEST = 14,

        [ProtoEnum(Name="WRONG_STATE", Value=15)]
        WRONG_STATE = 15,

        [ProtoEnum(Name="DUPLICATE_SESSION", Value=16)]
        DUPLICATE_SESSION = 16,

        /// <summary>
        /// A new code needs a number past 17, because reusing a number would change what already
        /// stored or sent values mean.
        /// </summary>
        [ProtoEnum(Name="PLAYER_NOT_IN_LOBBY", Value=17)]
        PLAYER_NOT_IN_LOBBY = 17
    }
}
