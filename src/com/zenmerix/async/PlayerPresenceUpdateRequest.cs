using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to the players of a game when some of them connect or disconnect.</summary>
    [ProtoContract(Name = "PlayerPresenceUpdateRequest")]
    public class PlayerPresenceUpdateRequest
    {
        /// <summary>
        /// Both seat lists start empty, so a message that names no seats reads back as empty lists
        /// rather than null.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>Seats (Player.id) now connected.</summary>
        [ProtoMember(2)]
        public List<int> online_players { get; set; } = new List<int>();

        /// <summary>Seats (Player.id) now disconnected.</summary>
        [ProtoMember(3)]
        public List<int> offline_players { get; set; } = new List<int>();
    }
}
