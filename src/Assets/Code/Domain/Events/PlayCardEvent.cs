/*
 * Records a card being played from a zone in a given context, optionally removing it. It is the
 * base of PlayCardOnPlayerEvent, which adds a target.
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
    /// <summary>
    /// ProtoInclude writes the subclass under tag 100, so a serialized PlayCardOnPlayerEvent is
    /// read back as that type. The tag must stay unique among this class's members.
    /// </summary>
    [Serializable, ProtoContract]
    [ProtoInclude(100, typeof(PlayCardOnPlayerEvent))]
    public class PlayCardEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        [ProtoMember(3), ShowInInspector]
        public int CardIndex { get; set; }

        [ProtoMember(4), ShowInInspector]
        public CardContext CardContext { get; set; }

        [ProtoMember(5), ShowInInspector]
        public CardZone FromCardZone { get; set; }

        [ProtoMember(6), ShowInInspector]
        public bool RemoveCard { get; set; }
        
        /// <summary>
        /// Text has no ProtoMember, so it is not serialized and comes back null after a protobuf
        /// round trip.
        /// </summary>
        [ShowInInspector]
        public string Text;

        public PlayCardEvent()  {}
        public PlayCardEvent(int playerLocalID, int cardIndex, CardContext cardContext, CardZone fromCardZone,  bool removeCard, string text)
        {
            PlayerLocalID = playerLocalID;
            CardIndex = cardIndex;
            CardContext = cardContext;
            FromCardZone = fromCardZone;
            RemoveCard = removeCard;
            Text = text;
        }

    }
}
