/*
 * Protobuf contract without fields; its nested Status enum declares no named values.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "GameObservedRequest")]
    public class GameObservedRequest
    {
        [ProtoContract(Name = "Status")]
        public enum Status
        {
        }
    }
}
