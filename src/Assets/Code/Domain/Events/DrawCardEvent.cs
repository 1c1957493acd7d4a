/*
 * Records a player drawing cards, with a count and the positions of the chosen cards, for protobuf
 * serialization and display in the Odin inspector.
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
    public class DrawCardEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }
        [ProtoMember(3), ShowInInspector]
        public int Quantity { get; set; }

        [ProtoMember(4), ShowInInspector]
        public int[] SelectedCardsIndex { get; set; }

        public DrawCardEvent()  {}
        /// <summary>
        /// Quantity and the length of selectedCardsIndex are stored independently, and nothing here
        /// ties one to the other. Time stays 0.
        /// </summary>
        public DrawCardEvent(int playerLocalID, int quantity, int[] selectedCardsIndex)
        {
            PlayerLocalID = playerLocalID;
            Quantity = quantity;
            SelectedCardsIndex = selectedCardsIndex;
        }
    }
}
