/*
 * Lists a game's statuses as a protobuf enum whose ProtoEnum Name and Value match each C# member,
 * numbered 1 to 9.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "GameStatus")]
    public enum GameStatus
    {
        /// <summary>
        /// No member is 0, so default(GameStatus) names no status.
        /// </summary>
        [ProtoEnum(Name="IN_PROGRESS", Value=1)]
        IN_PROGRESS = 1,

        [ProtoEnum(Name="OVER", Value=2)]
        OVER = 2,

        [ProtoEnum(Name="NOT_STARTED", Value=3)]
        NOT_STARTED = 3,

        [ProtoEnum(Name="ABORTED", Value=4)]
        ABORTED = 4,

        [ProtoEnum(Name="OUTCOME", Value=5)]
        OUTCOME = 5,

        [ProtoEnum(Name="PLAYER_TIMEOUT", Value=6)]
        PLAYER_TIMEOUT = 6,

        [ProtoEnum(Name="ABORTING", Value=7)]
        ABORTING = 7,

        [ProtoEnum(Name="WAITING_INVITATION", Value=8)]
        WAITING_INVITATION = 8,

        /// <summary>
        /// A new status needs a number past 9 so existing values keep their meaning.
        /// </summary>
        [ProtoEnum(Name= "FIRST_USER_DATA_ROUND", Value= 9)]
        FIRST_USER_DATA_ROUND = 9
    }

}
