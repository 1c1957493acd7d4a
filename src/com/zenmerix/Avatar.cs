/*
 * Declares a protobuf-net contract without fields, so instances serialize empty.
 */
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract(Name = "Avatar")]
    public class Avatar
    {
    }
}
