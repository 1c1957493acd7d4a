using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>A player's clock in a game.</summary>
    [ProtoContract(Name = "GameClock")]
    public class GameClock
    {
        /// <summary>Milliseconds left to the player.</summary>
        [ProtoMember(1)]
        public long remaining { get; set; }
    }
}
