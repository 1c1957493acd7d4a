using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Creates a game with the invited players.</summary>
    [ProtoContract(Name = "EngageGameWithFriendsRequest")]
    public class EngageGameWithFriendsRequest
    {
        /// <summary>
        /// The invitees below are w_w_w_ids, not seats. An empty list reads back empty, not null.
        /// </summary>
        [ProtoMember(1)]
        public GameConfiguration configuration { get; set; }

        /// <summary>The w_w_w_ids of the invited players.</summary>
        [ProtoMember(2)]
        public List<int> invitees { get; set; } = new List<int>();
    }
}
