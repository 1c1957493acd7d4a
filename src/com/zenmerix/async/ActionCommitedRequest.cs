/*
 * Declares a protobuf-net contract without fields, so instances serialize empty.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "ActionCommitedRequest")]
    public class ActionCommitedRequest
    {
    }
}
