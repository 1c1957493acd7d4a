/*
 * Carries a game's state as events, next-player ids and seats; protobuf-net writes only the first
 * two, and tag 10 lets a BangGameState be written and read as this base type.
 */
using RentaBex.WelviNor.Plugin.Domain.Players;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace RentaBex.WelviNor.Plugin.Domain.GameState
{
    /// <summary>
    /// Subtype tag 10 must stay distinct from the member numbers 1 and 2.
    /// </summary>
    [Serializable, ProtoContract()]
    [ProtoInclude(10, typeof(BangGameState))]
    public class GameStateBase
    {
        [ProtoMember(1)]
        public virtual List<IEvent> Events { get; set; }

        [ProtoMember(2)]
        public List<int> NextPlayers { get; set; }

        public List<IPlayerSeat> PlayerSeats { get; set; }

        public GameStateBase()
        {
            this.Events = new List<IEvent>();
            this.NextPlayers = new List<int>();
            this.PlayerSeats = new List<IPlayerSeat>();
        }

        /// <summary>
        /// Does nothing here; subtypes may override it.
        /// </summary>
        public virtual void CheckGameState()
        {
        }
    }

    [ProtoContract()]
    public interface IEvent
    {
        int PlayerLocalID { get; set; }


        long Time { get; set; }
    }
}
