using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Leaves a game open in the lobby before it starts.</summary>
    [ProtoContract(Name = "LobbyLeaveGameRequest")]
    public class LobbyLeaveGameRequest
    {
        /// <summary>
        /// Zero is not written, so an absent game_id reads back as 0.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }
    }
}
