using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Goes back into a game in progress.</summary>
    [ProtoContract(Name = "ResumeSyncGameRequest")]
    public class ResumeSyncGameRequest
    {
        /// <summary>
        /// Zero is the default value, so protobuf-net does not write it.
        /// </summary>
        [ProtoMember(1)]
        public long game_id { get; set; }
    }
}
