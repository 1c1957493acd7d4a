/*
 * Protobuf contract without fields; its nested Type enum declares no values.
 */
using ProtoBuf;

namespace com.zenmerix.game.push
{
    [ProtoContract(Name = "Devices")]
    public class Devices
    {
        [ProtoContract(Name = "Type")]
        public enum Type
        {
        }
    }
}
