using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    /// <summary>A seat played from another device, through the game server.</summary>
    [ProtoContract()]
    public class DistantPlayerSeat : IPlayerSeat
    {
        [ProtoMember(1)]
        public Player DoWPlayer { get; set; }

        [ProtoMember(2)]
        public int LocalId { get; set; }

        /// <summary>
        /// Online, below, has no ProtoMember. A deserialized seat reads it as false.
        /// </summary>
        [ProtoMember(3)]
        public string Name { get; set; }

        /// <summary>Whether the distant player is connected now.</summary>
        public bool Online { get; set; }
    }
}
