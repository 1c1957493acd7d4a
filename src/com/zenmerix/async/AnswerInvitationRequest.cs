using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Accepts or declines an invitation to a game.</summary>
    [ProtoContract(Name = "AnswerInvitationRequest")]
    public class AnswerInvitationRequest
    {
        [ProtoMember(1)]
        public long game_id { get; set; }

        /// <summary>
        /// False is not written, so a message without this field reads as a decline.
        /// </summary>
        [ProtoMember(2)]
        public bool accept { get; set; }
    }
}
