/*
 * Holds a seat the computer plays on this device. protobuf-net writes its three numbered members
 * and builds it through the private constructor; the public one leaves DoWPlayer unset.
 */
using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    /// <summary>A seat played by the computer on this device.</summary>
    [ProtoContract()]
    public class RobotPlayerSeat : IPlayerSeat
    {
        [ProtoMember(1)]
        public Player DoWPlayer { get; set; }

        [ProtoMember(2)]
        public int LocalId { get; set; }

        [ProtoMember(3)]
        public string Name { get; set; }

        private RobotPlayerSeat()
        {
        }

        public RobotPlayerSeat(int localId, string name)
        {
            LocalId = localId;
            Name = name;
        }
    }
}
