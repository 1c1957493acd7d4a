using ProtoBuf;

namespace com.zenmerix
{
    /// <summary>A player's account on the game server.</summary>
    [ProtoContract()]
    public class Player : IPlayer
    {
        [ProtoMember(1)]
        public string name { get; set; }

        /// <summary>
        /// This is not id, the seat: invitees and joining_player carry this number instead.
        /// </summary>
        [ProtoMember(2)]
        public int w_w_w_id { get; set; }

        /// <summary>The player's seat number in a game.</summary>
        [ProtoMember(3)]
        public int id { get; set; }

        [ProtoMember(4)]
        public bool is_bot { get; set; }
    }
}
