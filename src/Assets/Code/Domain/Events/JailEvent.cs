/*
 * Records a player sending a target player into jail or letting one out. The direction is given by
 * the nested JailMovementType.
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
    public class JailEvent : IEvent
    {
        /// <summary>
        /// Starts at 1, so 0 names no member, and an instance made by the parameterless constructor
        /// holds 0 until set. Jail is an alias of GoToJail.
        /// </summary>
        public enum JailMovementType
        {
            GoToJail=1,
            OutOfJail=2,
            Jail=GoToJail
        }
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }
        /// <summary>
        /// Named TargetPlayerId, and not part of ITargetPlayerEvent. Time is member 3 here, not 2.
        /// </summary>
        [ProtoMember(2), ShowInInspector]
        public int TargetPlayerId { get; set; }

        [ProtoMember(3), HideInInspector]
        public long Time { get; set; }
        [ProtoMember(4), ShowInInspector]
        public JailMovementType JailMovement;

        public JailEvent()
        {
        }

        public JailEvent(int playerLocalID, int targetPlayerId, JailMovementType jailMovement)
        {
            this.PlayerLocalID = playerLocalID;
            this.TargetPlayerId = targetPlayerId;
            this.JailMovement = jailMovement;
        }

    }
}
