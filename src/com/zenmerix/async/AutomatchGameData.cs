/*
 * A memberless protobuf-net contract that groups four nested contracts: OnlineFeature, Property,
 * Requirement and Value. None of them declares a field.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "AutomatchGameData")]
    public class AutomatchGameData
    {
        [ProtoContract(Name = "OnlineFeature")]
        public class OnlineFeature
        {
        }
        [ProtoContract(Name = "Property")]
        public class Property
        {
        }
        /// <summary>
        /// Requirement has no fields of its own. It nests two enums, Function and Type, that
        /// declare no values.
        /// </summary>
        [ProtoContract(Name = "Requirement")]
        public class Requirement
        {
            [ProtoContract(Name = "Function")]
            public enum Function
            {
            }
            [ProtoContract(Name = "Type")]
            public enum Type
            {
            }
        }
        [ProtoContract(Name = "Value")]
        public class Value
        {
        }
    }
}
