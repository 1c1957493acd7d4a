/*
 * Protobuf message type with no members, so it serializes empty.
 */
using ProtoBuf;

namespace com.zenmerix.game.push
{
    [ProtoContract(Name = "PushObjectUnregistered")]
    public class PushObjectUnregistered
    {
    }
}
