/*
 * Protobuf contract declaring no members; an instance carries no field data.
 */
using ProtoBuf;

namespace com.zenmerix.game.push
{
    [ProtoContract(Name = "Error")]
    public class Error
    {
    }
}
