/*
 * Represents one card in play. It pairs a data definition with a zone, a context, an owner index,
 * a position and an Id. The effective definition is the replacement when one is set, otherwise the
 * base. Every behaviour and action query is forwarded to that effective definition. The main
 * constructor derives Value and Point once from the definition's value ranges. The copy
 * constructor copies those results instead of recomputing them, and resets ShowBack to false.
 */
using System;
using Assets.Code.Domain.Cards;

namespace Assets.Code.Model.Cards
{
    public class Card
    {
        public DataCard BaseDataCard;
        /// <summary>
        /// A replacement definition takes priority; clearing it to null falls back to the base
        /// definition.
        /// </summary>
        public DataCard DataCard { get { return ReplacementDataCard ?? BaseDataCard; } }
    
        public CardValue Value;
        public int Point;

        public DataCard ReplacementDataCard;

        public bool IsSpecialCard;
        public bool IsAvailable;
        public bool ShowBack;
        public CardZone Zone;
        public CardContext CardContext;

        public int Index;
        public int PlayerIndex;

        public int Id;

        public Card(DataCard dataCard, CardZone zone, CardContext cardContext, int index, int id, int playerIndex,  bool isAvailable = true)
        {
            BaseDataCard = dataCard;
            Zone = zone;
            CardContext = cardContext;
            Index = index;
            Id = id;
            PlayerIndex = playerIndex;
            IsAvailable = isAvailable;
            ShowBack = false;   

            // ReplacementDataCard is still null here, so the ranges come from BaseDataCard.
            ComputeValueAndPoint();
        }

        public Card(Card cardToClone)
        {
            BaseDataCard = cardToClone.BaseDataCard;
            ReplacementDataCard = cardToClone.ReplacementDataCard;
            Zone = cardToClone.Zone;
            CardContext = cardToClone.CardContext;
            Index = cardToClone.Index;
            PlayerIndex = cardToClone.PlayerIndex;
            IsAvailable = cardToClone.IsAvailable;
            ShowBack = false;
            Value = cardToClone.Value;
            Point = cardToClone.Point;
            Id = cardToClone.Id;
            IsSpecialCard = cardToClone.IsSpecialCard;
        }
        /// <summary>
        /// Walks the ranges in order, each covering MaximumPoint - MinimumPoint + 1 consecutive ids
        /// after BaseID. E.g. with two 2..11 ranges and Id = BaseID + 12, the first range (offsets
        /// 0–9) is skipped, leaving 2, so Point = 2 + 2 = 4 with the second range's value.
        /// </summary>
        void ComputeValueAndPoint()
        {
            int indexInstance = Id - DataCard.BaseID;

            // A null CardValueRange makes the comparison false, so the loop never runs; Value and
            // Point also keep their defaults when the offset runs past every range.
            for (int i = 0; i < DataCard.CardValueRange?.Count; i++)
            {
                CardValueRange cardValueRange = DataCard.CardValueRange[i];

                if (indexInstance <= (cardValueRange.MaximumPoint - cardValueRange.MinimumPoint))
                {
                    Value = cardValueRange.Value;
                    Point = cardValueRange.MinimumPoint + indexInstance;
                    return;
                }

                indexInstance -= cardValueRange.MaximumPoint - cardValueRange.MinimumPoint + 1;
            }
        }
        public bool Is<T>() where T : CardBehaviour
        {
            return DataCard.Is<T>();
        }

        public T GetBehaviourOfType<T>() where T : class
        {
            return DataCard.GetBehaviourOfType<T>();
        }

        public T GetCardActionOfType<T>() where T : CardActions.CardAction
        {
            return DataCard.GetCardActionOfType<T>();
        }
    
        public bool IsFake()
        {
            // An Index of -1 marks a fake card.
            return Index == -1;
        }

        public bool IsBelongingToPlayer(int playerId)
        {
            return PlayerIndex == playerId;
        }

        public override string ToString()
        {
            return $"{DataCard.name} id : {Id} player : {PlayerIndex}";
        }
    }
}
