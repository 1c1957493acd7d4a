/*
 * Protobuf contract with no members, so an instance serializes as an empty message.
 */
using ProtoBuf;

namespace com.zenmerix.game.push
{
    [ProtoContract(Name = "UnregisterPushObject")]
    public class UnregisterPushObject
    {
    }
}
