using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Data that a player of the game sent to this one (through a multicast data request).</summary>
    [ProtoContract(Name = "ClientDataRequest")]
    public class ClientDataRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>The sender's seat (Player.id).</summary>
        [ProtoMember(2)]
        public int from_player { get; set; }

        /// <summary>
        /// Opaque to this contract. A null array is not written and reads back as null.
        /// </summary>
        [ProtoMember(3)]
        public byte[] data { get; set; }
    }
}
