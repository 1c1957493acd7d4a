using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Asks for the status of the player's games.</summary>
    [ProtoContract(Name = "WhatsNewPussycatRequest")]
    public class WhatsNewPussycatRequest
    {
        /// <summary>The game to report on; 0 for every game of the player.</summary>
        [ProtoMember(1)]
        public long game_id { get; set; }
    }
}
