/*
 * Protobuf message type with no members, so it serializes empty.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "RematchAcceptedRequest")]
    public class RematchAcceptedRequest
    {
    }
}
