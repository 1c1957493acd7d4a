/*
 * Records a change, by a quantity stored as given, to a target player's life, made by the acting
 * player.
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
    public class PlayerChangeLife : IEvent, ITargetPlayerEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        [ProtoMember(3), ShowInInspector]
        public int TargetPlayerLocalID { get; set; }

        /// <summary>
        /// No sign or range is enforced here; the constructor copies the value unchanged, and Time
        /// stays 0.
        /// </summary>
        [ProtoMember(4), ShowInInspector]
        public int Quantity { get; set; }



        public PlayerChangeLife()  {}
        public PlayerChangeLife(int playerLocalID, int targetPlayerLocalId, int quantity)
        {
            this.PlayerLocalID = playerLocalID;
            this.TargetPlayerLocalID = targetPlayerLocalId;
            this.Quantity = quantity;
        }

    }
}
