/*
 * A memberless protobuf-net contract with one nested enum that declares no values.
 */
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract(Name = "GameRankingInfo")]
    public class GameRankingInfo
    {
        [ProtoContract(Name = "RankingUpdateCondition")]
        public enum RankingUpdateCondition
        {
        }
    }
}
