/*
 * In the Play context, a card whose DataCard is BangDataCard is marked special and is always
 * reported available, whatever its IsAvailable flag. Every other card and context keeps its own
 * availability.
 */
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class WillyTheKid : CharacterBehaviour, ICardModifier
    {
        public DataCard BangDataCard;
        
        public Card GetCard(Card card, CardContext cardContext)
        {
            if (cardContext == CardContext.Play && card.DataCard == BangDataCard)
            {
                card.IsSpecialCard = true;
            }
            return card;
        }

        public bool GetCardAvailability(Card card, CardContext cardContext)
        {
            if (cardContext == CardContext.Play && card.DataCard == BangDataCard) return true;
            
            return card.IsAvailable;
        }
    }
}
