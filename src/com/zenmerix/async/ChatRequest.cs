using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>A line said in the lobby chat.</summary>
    [ProtoContract(Name = "ChatRequest")]
    public class ChatRequest
    {
        /// <summary>
        /// A null text is not written and reads back as null.
        /// </summary>
        [ProtoMember(1)]
        public string text { get; set; }
    }
}
