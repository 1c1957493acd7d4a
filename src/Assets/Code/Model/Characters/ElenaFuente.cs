/*
 * Rewrites cards in the counter-attack context: any card still in hand gets MissedDataCard as its
 * replacement data and is marked special and available. Availability then just returns that flag.
 */
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Characters.IBehaviours;

namespace Assets.Code.Model.Characters
{
    public class ElenaFuente : CharacterBehaviour, ICardModifier
    {
        public DataCard MissedDataCard;

        /// <summary>
        /// Changes the passed card in place and returns the same instance.
        /// </summary>
        public Card GetCard(Card card, CardContext cardContext)
        {
            if (cardContext == CardContext.CounterAttack && card.Zone == CardZone.Hand)
            {
                card.ReplacementDataCard = MissedDataCard;
                card.IsSpecialCard = true;
                card.IsAvailable = true;
            }

            return card;
        }

        public bool GetCardAvailability(Card card, CardContext cardContext)
        {
            return card.IsAvailable;
        }
    }
}
