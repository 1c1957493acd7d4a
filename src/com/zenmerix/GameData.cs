/*
 * A protobuf-net contract with no members; it encodes to zero bytes.
 */
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract(Name = "GameData")]
    public class GameData
    {
    }
}
