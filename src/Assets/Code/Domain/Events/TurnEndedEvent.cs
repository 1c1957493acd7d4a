/*
 * Records the end of a player's turn, which players must respond, and the ID of the action they
 * respond to.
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
    public class TurnEndedEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }
        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }
        /// <summary>
        /// The initializer runs for both constructors, so an instance made by the parameterless one
        /// holds -1 here until a value is set.
        /// </summary>
        [ProtoMember(3), ShowInInspector]
        public int NeedResponseFromPlayer = -1;

        [ProtoMember(4), ShowInInspector]
        public int[] NeedResponseOfOtherPlayers;
        
        [ProtoMember(5), ShowInInspector]
        public int ResponseToActionId;

        public TurnEndedEvent(){}
        /// <summary>
        /// The array is kept by reference, not copied.
        /// </summary>
        public TurnEndedEvent(int playerLocalID, int needResponseFromPlayer, int responseToActionId, int[] needResponsedFromOtherPlayers)
        {
            this.PlayerLocalID = playerLocalID;
            this.NeedResponseFromPlayer = needResponseFromPlayer;
            this.NeedResponseOfOtherPlayers = needResponsedFromOtherPlayers;
            this.ResponseToActionId = responseToActionId;
        }
    }
}
