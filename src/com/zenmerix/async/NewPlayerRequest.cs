/*
 * Protobuf contract with no members, so an instance serializes as an empty message.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "NewPlayerRequest")]
    public class NewPlayerRequest
    {
    }
}
