/*
 * Carries the players present in the lobby as a list of SmallPlayer entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>The players present in the lobby.</summary>
    [ProtoContract(Name = "LobbyPlayerListRequest")]
    public class LobbyPlayerListRequest
    {
        /// <summary>
        /// Starts as an empty list, so it is never null when the message holds no players.
        /// </summary>
        [ProtoMember(1)]
        public List<SmallPlayer> players { get; set; } = new List<SmallPlayer>();
    }
}
