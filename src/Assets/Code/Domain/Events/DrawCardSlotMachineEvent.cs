/*
 * Records a slot-machine draw by one player. Like the other single-player events, it stores only
 * the player's local ID and a time.
 */
using System;
using Assets.Code.Domain.Cards;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Assets.Code.Domain.Events
{
    [Serializable, ProtoContract]
    public class DrawCardSlotMachineEvent: IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }
        
        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }
        
        public DrawCardSlotMachineEvent(){}

        /// <summary>
        /// Time stays 0 unless set later.
        /// </summary>
        public DrawCardSlotMachineEvent(int playerLocalID)
        {
            PlayerLocalID = playerLocalID;
        }
    }
}
