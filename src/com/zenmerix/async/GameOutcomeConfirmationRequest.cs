using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Tells the server that the player saw the game's outcome.</summary>
    [ProtoContract(Name = "GameOutcomeConfirmationRequest")]
    public class GameOutcomeConfirmationRequest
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
