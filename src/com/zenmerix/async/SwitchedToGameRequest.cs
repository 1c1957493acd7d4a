using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Tells the server which game the player is now looking at.</summary>
    [ProtoContract(Name = "SwitchedToGameRequest")]
    public class SwitchedToGameRequest
    {
        /// <summary>
        /// Zero is the default value, so protobuf-net does not write it.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }
    }
}
