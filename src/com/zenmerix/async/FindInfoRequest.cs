/*
 * A protobuf-net contract with no members; it encodes to zero bytes.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "FindInfoRequest")]
    public class FindInfoRequest
    {
    }
}
