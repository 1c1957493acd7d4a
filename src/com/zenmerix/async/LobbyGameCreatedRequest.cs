using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Answer to a lobby game creation: the game now open in the lobby.</summary>
    [ProtoContract(Name = "LobbyGameCreatedRequest")]
    public class LobbyGameCreatedRequest
    {
        /// <summary>
        /// Null when the message carries no game field.
        /// </summary>
        [ProtoMember(1)]
        public GameDetails game { get; set; }
    }
}
