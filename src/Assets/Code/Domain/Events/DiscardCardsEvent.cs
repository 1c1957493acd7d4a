/*
 * Carries one discard action as a protobuf-serializable record that also shows in the Odin
 * inspector. It holds who acted, whose cards are discarded, and which cards, by position and zone.
 */
using System;
using Assets.Code.Domain.Cards;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using ProtoBuf;
using Sirenix.OdinInspector;
using UnityEngine;


namespace Assets.Code.Domain.Events
{
    [Serializable, ProtoContract]
    public class DiscardCardsEvent : IEvent, ITargetPlayerEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }
        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }
        [ProtoMember(3), ShowInInspector]
        public int TargetPlayerLocalID { get; set; }
        /// <summary>
        /// Positions of the cards to discard. The constructor keeps the array reference it is given
        /// and checks neither its length against CardsZone nor its contents.
        /// </summary>
        [ProtoMember(4), ShowInInspector]
        public int[] CardsIndex { get; set; }
        [ProtoMember(5), ShowInInspector]
        public CardZone[] CardsZone { get; set; }
        public DiscardCardsEvent()  {}
        /// <summary>
        /// Time is not set here and stays 0.
        /// </summary>
        public DiscardCardsEvent(int playerLocalID, int targetPlayerLocalId, int[] cardsIndex, CardZone[] cardsZone)
        {
            this.PlayerLocalID = playerLocalID;
            this.TargetPlayerLocalID = targetPlayerLocalId;
            this.CardsIndex = cardsIndex;
            this.CardsZone = cardsZone;
        }

    }
}
