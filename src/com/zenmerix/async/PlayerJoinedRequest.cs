using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to the players of a game when a player takes a seat in it.</summary>
    [ProtoContract(Name = "PlayerJoinedRequest")]
    public class PlayerJoinedRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>
        /// A null player is not written, so the reader gets null here.
        /// </summary>
        [ProtoMember(2)]
        public Player player { get; set; }
    }
}
