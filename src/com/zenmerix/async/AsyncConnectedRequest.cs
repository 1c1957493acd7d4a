using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Answer to a successful sign-in to the game server.</summary>
    [ProtoContract(Name = "AsyncConnectedRequest")]
    public class AsyncConnectedRequest
    {
        /// <summary>
        /// Null when the message carries no player field.
        /// </summary>
        [ProtoMember(1)]
        public Player player { get; set; }
    }
}
