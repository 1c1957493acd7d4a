/*
 * Adds a target player to a card play. protobuf-net stores this class's fields in their own nested
 * message, so its member 1 does not clash with the base's member 1.
 */
using System;
using Assets.Code.Domain.Cards;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using ProtoBuf;
using Sirenix.OdinInspector;
namespace Assets.Code.Domain.Events
{
    [Serializable, ProtoContract]
    public class PlayCardOnPlayerEvent : PlayCardEvent, ITargetPlayerEvent
    {

        [ProtoMember(1), ShowInInspector]
        public int TargetPlayerLocalID { get; set; }
        public PlayCardOnPlayerEvent()  {}
        /// <summary>
        /// targetPlayerId sits between fromCardZone and removeCard in the argument list.
        /// </summary>
        public PlayCardOnPlayerEvent(int playerLocalID, int cardIndex, CardContext cardContext, CardZone fromCardZone, int targetPlayerId, bool removeCard, string text) : base(playerLocalID, cardIndex, cardContext, fromCardZone, removeCard, text)
        {
            this.TargetPlayerLocalID = targetPlayerId;
        }

    }
}
