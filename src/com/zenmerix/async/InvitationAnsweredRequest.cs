using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to the players of a game with friends when an invitee answers.</summary>
    [ProtoContract(Name = "InvitationAnsweredRequest")]
    public class InvitationAnsweredRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>
        /// False, a decline, is not written and is the value when the field is absent.
        /// </summary>
        [ProtoMember(2)]
        public bool accept { get; set; }

        [ProtoMember(3)]
        public Player invitee { get; set; }
    }
}
