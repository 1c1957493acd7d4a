/*
 * Records a player giving one card to a target player. The card is found by its position in a
 * source zone, and the destination zone is named separately.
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
    public class GiveCardEvent : IEvent, ITargetPlayerEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        [ProtoMember(3), ShowInInspector]
        public int TargetPlayerLocalID { get; set; }

        /// <summary>
        /// CardIndexFrom is read within CardZoneFrom; the two only make sense together.
        /// </summary>
        [ProtoMember(4), ShowInInspector]
        public int CardIndexFrom { get; set; }

        [ProtoMember(5), ShowInInspector]
        public CardZone CardZoneFrom { get; set; }
        
        [ProtoMember(6), ShowInInspector]
        public CardZone CardZoneTo { get; set; }
        
        public GiveCardEvent()  {}
        /// <summary>
        /// Values are stored as given. No check keeps the zones away from All or None, or the index
        /// in range.
        /// </summary>
        public GiveCardEvent(int playerLocalID, int targetPlayerLocalId, int cardIndexFrom, CardZone cardZoneFrom, CardZone cardZoneTo)
        {
            this.PlayerLocalID = playerLocalID;
            this.TargetPlayerLocalID = targetPlayerLocalId;
            this.CardIndexFrom = cardIndexFrom;
            this.CardZoneFrom = cardZoneFrom;
            this.CardZoneTo = cardZoneTo;
        }

    }
}
