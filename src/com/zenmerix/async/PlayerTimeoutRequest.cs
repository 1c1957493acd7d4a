using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to the players of a game when a player is out of it (out of time, forfeited or left).</summary>
    [ProtoContract(Name = "PlayerTimeoutRequest")]
    public class PlayerTimeoutRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>The seat (Player.id) of the player who is out.</summary>
        [ProtoMember(2)]
        public int player_id { get; set; }

        /// <summary>
        /// A new request's status is 0, which names no member of PlayerStatus, so set it before
        /// sending.
        /// </summary>
        [ProtoMember(3)]
        public PlayerStatus status { get; set; }

        [ProtoContract(Name = "PlayerStatus")]
        public enum PlayerStatus
        {
            [ProtoEnum(Name = "TIMEOUT", Value = 1)]
            TIMEOUT = 1,

            [ProtoEnum(Name = "FORFEIT", Value = 2)]
            FORFEIT = 2,

            [ProtoEnum(Name = "LEFT", Value = 3)]
            LEFT = 3
        }
    }
}
