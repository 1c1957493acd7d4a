using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Opens a game in the lobby.</summary>
    [ProtoContract(Name = "LobbyCreateGameRequest")]
    public class LobbyCreateGameRequest
    {
        /// <summary>
        /// Null when absent. A null password below is not written at all.
        /// </summary>
        [ProtoMember(1)]
        public GameConfiguration configuration { get; set; }

        /// <summary>Empty for a public game.</summary>
        [ProtoMember(2)]
        public string password { get; set; }
    }
}
