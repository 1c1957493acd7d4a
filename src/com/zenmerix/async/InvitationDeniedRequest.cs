/*
 * Protobuf contract declaring no members; an instance carries no field data.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "InvitationDeniedRequest")]
    public class InvitationDeniedRequest
    {
    }
}
