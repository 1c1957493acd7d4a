using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to the players of an open game when a player leaves it.</summary>
    [ProtoContract(Name = "LobbyPlayerLeftGameRequest")]
    public class LobbyPlayerLeftGameRequest
    {
        [ProtoMember(1)]
        public GameDetails game { get; set; }

        /// <summary>
        /// A whole Player, unlike joining_player in LobbyNewPlayerRequest, which is a bare id.
        /// </summary>
        [ProtoMember(2)]
        public Player leaving_player { get; set; }
    }
}
