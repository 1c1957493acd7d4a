using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Adds a player to the ignore list or removes one.</summary>
    [ProtoContract(Name = "AsyncIgnoreManagementRequest")]
    public class AsyncIgnoreManagementRequest
    {
        [ProtoMember(1)]
        public int dow_id { get; set; }

        [ProtoMember(2)]
        public Operation operation { get; set; }

        /// <summary>
        /// Implicit values: ADD is 0 and REMOVE is 1. Reordering the members changes the wire
        /// numbers.
        /// </summary>
        [ProtoContract(Name = "Operation")]
        public enum Operation
        {
            ADD,
            REMOVE
        }
    }
}
