/*
 * Describes a player by a name and a w_w_w_id integer.
 */
using com.zenmerix.async;
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract()]
    public interface IPlayer
    {
        string name { get; set; }


        int w_w_w_id { get; set; }
    }

}
