using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Pushed to each invited player when a game with friends is created.</summary>
    [ProtoContract(Name = "GameCreatedRequest")]
    public class GameCreatedRequest
    {
        /// <summary>
        /// Null when absent. invited_by below is a seat, unlike the w_w_w_ids used to invite.
        /// </summary>
        [ProtoMember(1)]
        public GameDetails details { get; set; }

        /// <summary>The seat (Player.id) of the player who invited.</summary>
        [ProtoMember(2)]
        public int invited_by { get; set; }
    }
}
