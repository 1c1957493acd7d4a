using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Stores the game's new state on the server after an action.</summary>
    [ProtoContract(Name = "CommitActionRequest")]
    public class CommitActionRequest
    {
        /// <summary>
        /// Tag numbers, not property names, identify fields on the wire, so keep 1 and 2.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>The serialized game state.</summary>
        [ProtoMember(2)]
        public byte[] data { get; set; }
    }
}
