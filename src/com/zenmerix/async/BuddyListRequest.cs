/*
 * A memberless protobuf-net contract with two nested enums, Action and Kind, that declare no
 * values.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "BuddyListRequest")]
    public class BuddyListRequest
    {
        [ProtoContract(Name = "Action")]
        public enum Action
        {
        }
        [ProtoContract(Name = "Kind")]
        public enum Kind
        {
        }
    }
}
