using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to the players of an open game when a player joins it.</summary>
    [ProtoContract(Name = "LobbyNewPlayerRequest")]
    public class LobbyNewPlayerRequest
    {
        /// <summary>
        /// joining_player below is a w_w_w_id, not a seat like Player.id.
        /// </summary>
        [ProtoMember(1)]
        public GameDetails game { get; set; }

        /// <summary>The w_w_w_id of the player who joined.</summary>
        [ProtoMember(2)]
        public int joining_player { get; set; }
    }
}
