using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Ends the game with its outcome.</summary>
    [ProtoContract(Name = "GameOverRequest")]
    public class GameOverRequest
    {
        /// <summary>
        /// player_ids and scores pair by index and need equal length. For example, ids [4, 2] with
        /// scores [2, 1] give seat 4 a 2.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>The seats, in the order of scores.</summary>
        [ProtoMember(2)]
        public List<int> player_ids { get; set; } = new List<int>();

        /// <summary>Each seat's score (2 winner or loser, 1 eliminated, 0 left).</summary>
        [ProtoMember(3)]
        public List<int> scores { get; set; } = new List<int>();

        /// <summary>The final serialized game state.</summary>
        [ProtoMember(4)]
        public byte[] data { get; set; }

        [ProtoMember(5)]
        public bool rated { get; set; }
    }
}
