/*
 * A protobuf-net contract with no members; it encodes to zero bytes.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "ChatHistoryEntry")]
    public class ChatHistoryEntry
    {
    }
}
