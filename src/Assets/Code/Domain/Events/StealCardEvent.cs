/*
 * Records a player taking one card from a target player, located by its position and zone.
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
    public class StealCardEvent : IEvent, ITargetPlayerEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        [ProtoMember(3), ShowInInspector]
        public int TargetPlayerLocalID { get; set; }

        /// <summary>
        /// CardIndex is meaningful only together with CardZone; no range or zone check is made
        /// here.
        /// </summary>
        [ProtoMember(4), ShowInInspector]
        public int CardIndex { get; set; }

        [ProtoMember(5), ShowInInspector]
        public CardZone CardZone { get; set; }

        public StealCardEvent()  {}
        /// <summary>
        /// Stores all four values as given; Time stays 0.
        /// </summary>
        public StealCardEvent(int playerLocalID, int targetPlayerLocalId, int cardIndex, CardZone cardZone)
        {
            this.PlayerLocalID = playerLocalID;
            this.TargetPlayerLocalID = targetPlayerLocalId;
            this.CardIndex = cardIndex;
            this.CardZone = cardZone;
        }

    }
}
