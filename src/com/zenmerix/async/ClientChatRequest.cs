using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>A line of the lobby chat, said by a player.</summary>
    [ProtoContract(Name = "ClientChatRequest")]
    public class ClientChatRequest
    {
        /// <summary>
        /// The speaker, as a whole Player. Null if the message has no player field.
        /// </summary>
        [ProtoMember(1)]
        public Player player { get; set; }

        [ProtoMember(2)]
        public string text { get; set; }
    }
}
