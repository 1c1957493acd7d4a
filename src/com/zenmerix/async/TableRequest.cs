/*
 * Protobuf contract without fields that nests an empty GameDetail contract and a Type enum with no
 * values.
 */
using ProtoBuf;

namespace com.zenmerix.async
{
    [ProtoContract(Name = "TableRequest")]
    public class TableRequest
    {
        [ProtoContract(Name = "GameDetail")]
        public class GameDetail
        {
        }
        [ProtoContract(Name = "Type")]
        public enum Type
        {
        }
    }
}
