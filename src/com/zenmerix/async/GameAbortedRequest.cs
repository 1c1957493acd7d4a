using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to the players of a game that the server aborted.</summary>
    [ProtoContract(Name = "GameAbortedRequest")]
    public class GameAbortedRequest
    {
        /// <summary>
        /// Zero is not written, so an absent game_id reads back as 0.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }
    }
}
