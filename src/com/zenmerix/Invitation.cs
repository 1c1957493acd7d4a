/*
 * A protobuf-net contract with no members; it encodes to zero bytes.
 */
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract(Name = "Invitation")]
    public class Invitation
    {
    }
}
