/*
 * Describes a game by its id, its configuration and a players list that has only a getter.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix
{
    [ProtoContract()]
    public interface IGameDetails
    {
        long game_id { get; set; }

        List<Player> players { get; }

        com.zenmerix.async.GameConfiguration configuration { get; set; }
    }
}
