/*
 * Records a player's pick in a draw-for-all step: the chosen card's position and a flag for the
 * main player.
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
    public class DrawForAllEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        /// <summary>
        /// IsMainPlayer and SelectedCardIndex are public fields, not properties. protobuf-net still
        /// serializes them because they carry ProtoMember.
        /// </summary>
        [ProtoMember(3), ShowInInspector]
        public bool IsMainPlayer;

        [ProtoMember(4), ShowInInspector]
        public int SelectedCardIndex;
        
        public DrawForAllEvent()  {}
        /// <summary>
        /// The arguments come as index, then flag, the reverse of the member numbering.
        /// </summary>
        public DrawForAllEvent(int playerLocalID, int selectedCardIndex, bool isMainPlayer)
        {
            PlayerLocalID = playerLocalID;
            SelectedCardIndex = selectedCardIndex;
            IsMainPlayer = isMainPlayer;
        }
        
    }
}
