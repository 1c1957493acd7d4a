using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>What the game server reports of a game: its id, its players and its configuration.</summary>
    [ProtoContract(Name = "StatusReport")]
    public class StatusReport : IGameDetails
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        [ProtoMember(2)]
        public List<Player> players { get; set; } = new List<Player>();

        [ProtoMember(3)]
        public GameConfiguration configuration { get; set; }
    }
}
