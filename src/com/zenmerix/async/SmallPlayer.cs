/*
 * A lobby player entry that carries a name and a w_w_w_id, and that can be used wherever IPlayer
 * is expected.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>A player present in the lobby.</summary>
    [ProtoContract(Name = "SmallPlayer")]
    public class SmallPlayer : IPlayer
    {
        [ProtoMember(1)]
        public string name { get; set; }

        [ProtoMember(2)]
        public int w_w_w_id { get; set; }
    }
}
