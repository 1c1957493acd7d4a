/*
 * Holds a seat a human plays on this device. protobuf-net writes its three numbered members and
 * builds it through the private constructor; the public one leaves DoWPlayer for the caller.
 */
using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    /// <summary>A seat played by a human on this device.</summary>
    [ProtoContract()]
    public class LocalPlayerSeat : IPlayerSeat
    {
        [ProtoMember(1)]
        public Player DoWPlayer { get; set; }

        [ProtoMember(2)]
        public int LocalId { get; set; }

        [ProtoMember(3)]
        public string Name { get; set; }

        private LocalPlayerSeat()
        {
        }

        public LocalPlayerSeat(int localId, string name)
        {
            LocalId = localId;
            Name = name;
        }
    }
}
