/*
 * Message carrying only the id of the game to forfeit, as field 1.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Forfeits the game.</summary>
    [ProtoContract(Name = "GameForfeitRequest")]
    public class GameForfeitRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }
    }
}
