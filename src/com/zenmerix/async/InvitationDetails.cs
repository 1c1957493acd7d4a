using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>The answers given so far to the invitations of a game with friends.</summary>
    [ProtoContract(Name = "InvitationDetails")]
    public class InvitationDetails
    {
        /// <summary>
        /// Never null. Entries are keyed by seat (player_id), not by w_w_w_id.
        /// </summary>
        [ProtoMember(1)]
        public List<Confirmation> confirmation { get; set; } = new List<Confirmation>();

        /// <summary>An invitee's answer.</summary>
        [ProtoContract(Name = "Confirmation")]
        public class Confirmation
        {
            /// <summary>The invitee's seat (Player.id).</summary>
            [ProtoMember(1)]
            public int player_id { get; set; }
        }
    }
}
