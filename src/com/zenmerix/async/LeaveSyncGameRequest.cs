using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Leaves the game being played (it goes on without the player's device).</summary>
    [ProtoContract(Name = "LeaveSyncGameRequest")]
    public class LeaveSyncGameRequest
    {
        /// <summary>
        /// Zero is not written, so an absent game_id reads back as 0.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }
    }
}
