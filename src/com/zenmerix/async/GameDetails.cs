using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>A game as the lobby lists it: its id, its players and its configuration.</summary>
    [ProtoContract(Name = "GameDetails")]
    public class GameDetails : IGameDetails
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>
        /// Never null after construction. An empty list is not written and reads back empty.
        /// </summary>
        [ProtoMember(2)]
        public List<Player> players { get; set; } = new List<Player>();

        [ProtoMember(3)]
        public GameConfiguration configuration { get; set; }
    }
}
