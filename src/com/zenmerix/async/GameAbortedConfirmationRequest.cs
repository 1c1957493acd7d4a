using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Tells the server that the player saw that the game was aborted.</summary>
    [ProtoContract(Name = "GameAbortedConfirmationRequest")]
    public class GameAbortedConfirmationRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>
        /// Zero is not written, so an absent player_id reads back as 0.
        /// </summary>
        [ProtoMember(2)]
        public int player_id { get; set; }
    }
}
