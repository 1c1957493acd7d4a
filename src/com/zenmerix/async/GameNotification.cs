/*
 * Protobuf contract without fields; its nested Event enum declares no named values.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "GameNotification")]
    public class GameNotification
    {
        [ProtoContract(Name = "Event")]
        public enum Event
        {
        }
    }
}
