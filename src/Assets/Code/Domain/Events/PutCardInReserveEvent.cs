/*
 * Records a player moving one card, given by its position, into the reserve. The card's source
 * zone is not part of the record.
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
    public class PutCardInReserveEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        [ProtoMember(3), ShowInInspector]
        public int CardIndex { get; set; }


        public PutCardInReserveEvent()  {}
        /// <summary>
        /// Only the player and the card position are set; Time stays 0.
        /// </summary>
        public PutCardInReserveEvent(int playerLocalID, int cardIndex)
        {
            PlayerLocalID = playerLocalID;
            CardIndex = cardIndex;
        }

    }
}
