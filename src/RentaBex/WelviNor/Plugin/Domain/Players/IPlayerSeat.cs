/*
 * Describes one seat in a game by its local id, a name and the Player linked to it.
 */
using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    [ProtoContract()]
    public interface IPlayerSeat
    {
        Player DoWPlayer { get; set; }

        int LocalId { get; set; }

        string Name { get; set; }
    }
}
