/*
 * A protobuf-net contract with no fields. It nests three enums, Status, Type and Unicity, that
 * declare no values, so only zero exists.
 */
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract(Name = "Achievement")]
    public class Achievement
    {
        [ProtoContract(Name = "Status")]
        public enum Status
        {
        }
        [ProtoContract(Name = "Type")]
        public enum Type
        {
        }
        [ProtoContract(Name = "Unicity")]
        public enum Unicity
        {
        }
    }
}
