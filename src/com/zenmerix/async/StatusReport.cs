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

        /// <summary>
        /// The lists start empty, so a report read without players, clocks or unseen seats gives
        /// empty lists, not null.
        /// </summary>
        [ProtoMember(2)]
        public List<Player> players { get; set; } = new List<Player>();

        [ProtoMember(3)]
        public GameConfiguration configuration { get; set; }

        [ProtoMember(4)]
        public GameStatus status { get; set; }

        /// <summary>The seat (Player.id) of the player whose turn it is.</summary>
        [ProtoMember(5)]
        public int active_player { get; set; }

        /// <summary>Each player's clock, in seat order.</summary>
        [ProtoMember(6)]
        public List<PlayerClock> clock { get; set; } = new List<PlayerClock>();

        /// <summary>The seats (Player.id) of the players who have not seen the outcome yet.</summary>
        [ProtoMember(7)]
        public List<int> outcome_not_seen { get; set; } = new List<int>();

        /// <summary>
        /// A null invitation is left out of the message and reads back as null.
        /// </summary>
        [ProtoMember(8)]
        public InvitationDetails invitation { get; set; }

        /// <summary>When the game was created (Unix time, milliseconds).</summary>
        [ProtoMember(9)]
        public long game_created_at { get; set; }

        /// <summary>A player's clock.</summary>
        [ProtoContract(Name = "PlayerClock")]
        public class PlayerClock
        {
            /// <summary>The player's seat (Player.id).</summary>
            [ProtoMember(1)]
            public int player_id { get; set; }

            /// <summary>
            /// A null clock is not written, so a reader can get a seat with no clock.
            /// </summary>
            [ProtoMember(2)]
            public GameClock clock { get; set; }
        }
    }
}
