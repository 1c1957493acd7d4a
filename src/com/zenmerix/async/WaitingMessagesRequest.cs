/*
 * Protobuf contract without fields that nests an empty GameMessages contract type.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "WaitingMessagesRequest")]
    public class WaitingMessagesRequest
    {
        [ProtoContract(Name = "GameMessages")]
        public class GameMessages
        {
        }
    }
}
