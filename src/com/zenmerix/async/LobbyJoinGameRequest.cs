using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Joins a game open in the lobby.</summary>
    [ProtoContract(Name = "LobbyJoinGameRequest")]
    public class LobbyJoinGameRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>
        /// A null password is not written and reads back as null.
        /// </summary>
        [ProtoMember(2)]
        public string password { get; set; }
    }
}
