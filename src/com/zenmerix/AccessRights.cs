/*
 * A memberless protobuf-net contract that nests an equally empty Right contract.
 */
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract(Name = "AccessRights")]
    public class AccessRights
    {
        [ProtoContract(Name = "Right")]
        public class Right
        {
        }
    }
}
