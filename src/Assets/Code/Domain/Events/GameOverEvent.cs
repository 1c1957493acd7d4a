/*
 * Records the end of the game and which side won, as a GameOverType, for serialization and
 * inspection.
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
    public class GameOverEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }
        [ProtoMember(3)]
        public GameOverType GameOverType { get; set; }

        public GameOverEvent()  {}
        /// <summary>
        /// Unlike most event constructors here, this one takes the time as an argument and stores
        /// it.
        /// </summary>
        public GameOverEvent(int playerLocalID, GameOverType gameOverType, long time)
        {
            PlayerLocalID = playerLocalID;
            GameOverType = gameOverType;
            Time = time;
        }
    }
}
