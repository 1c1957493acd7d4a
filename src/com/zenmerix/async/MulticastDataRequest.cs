using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Sends data to some players of the game.</summary>
    [ProtoContract(Name = "MulticastDataRequest")]
    public class MulticastDataRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>The receivers' seats (Player.id).</summary>
        [ProtoMember(2)]
        public List<int> player_ids { get; set; } = new List<int>();

        /// <summary>
        /// A null array is left out of the message. An empty array is written as an empty field.
        /// </summary>
        [ProtoMember(3)]
        public byte[] data { get; set; }
    }
}
