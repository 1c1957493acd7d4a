/*
 * Card modifier that swaps Missed and Bang for one character. It sets a replacement data card on
 * the same Card object, marks it available and special, and returns that object.
 */
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class CalamityJanet : CharacterBehaviour, ICardModifier
    {
        public DataCard MissedDataCard;
        public DataCard BangDataCard;

        public Card GetCard(Card card, CardContext cardContext)
        {
            // A Missed card always becomes a Bang, while a Bang becomes a Missed only in the
            // Defend context; other cards pass through unchanged.
            if (card.BaseDataCard == MissedDataCard)
            {
                card.ReplacementDataCard = BangDataCard;
                card.IsAvailable = true;
                card.IsSpecialCard = true;
            }
            else if (card.BaseDataCard == BangDataCard && cardContext == CardContext.Defend)
            {
                card.ReplacementDataCard = MissedDataCard;
                card.IsAvailable = true;
                card.IsSpecialCard = true;
            }
            return card;
        }

        public bool GetCardAvailability(Card card, CardContext cardContext)
        {
            return card.IsAvailable;
        }
    }
}
