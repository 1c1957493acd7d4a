/*
 * Marks the end of one player's action, with a single flag, IsEndOfCard, stored as given.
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
    public class EndOfActionEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        [ProtoMember(3), ShowInInspector]
        public bool IsEndOfCard { get; set; }

        public EndOfActionEvent()  {}
        /// <summary>
        /// Sets only the player and the flag. Time stays at its default of 0, as in most events
        /// here whose constructors take no time.
        /// </summary>
        public EndOfActionEvent(int playerLocalID, bool isEndOfCard)
        {
            this.PlayerLocalID = playerLocalID;
            this.IsEndOfCard = isEndOfCard;
        }

    }
}
