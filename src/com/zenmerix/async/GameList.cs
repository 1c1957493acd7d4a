using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>The open games of the lobby (answer to a lobby game list request, also pushed when it changes).</summary>
    [ProtoContract(Name = "GameList")]
    public class GameList
    {
        /// <summary>
        /// An empty lobby sends no entries, and games then reads back as an empty list.
        /// </summary>
        [ProtoMember(1)]
        public List<GameDetails> games { get; set; } = new List<GameDetails>();
    }
}
