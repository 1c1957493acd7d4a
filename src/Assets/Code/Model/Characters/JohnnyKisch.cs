/*
 * After this character plays a card, each card on other players' tables with the same DataCard is
 * discarded one at a time, with the effect shown before each one. CanApply accepts every card.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;

namespace Assets.Code.Model.Characters
{
    public class JohnnyKisch : CharacterBehaviour, IWhenPlayCard
    {
        /// <summary>
        /// Has no setter or initializer, so it stays false.
        /// </summary>
        public bool ReplaceCardAction { get; }
        
        public IEnumerator ApplyAbility(Player player, Card cardPlayed)
        {
            Dictionary<Player, List<Card>> playersCards = GameplayLogic.GetAllPlayersCards(CardZone.Table, true);
            foreach (Player targetPlayer in playersCards.Keys)
            {
                foreach (Card card in playersCards[targetPlayer])
                {
                    if (targetPlayer.Index != player.Index && card.DataCard == cardPlayed.DataCard)
                    {
                        // The effect repeats for each matching card, so two matches show it twice.
                        yield return ShowAbilityEffect(player, false);

                        GameplayLogic.CreateEventDiscardCard(card, targetPlayer.Index);
                        yield return GameplayLogic.MoveCardToDiscard(card);
                    }
                }
            }

            yield return null;
        }

        public bool CanApply(Card card)
        {
            return true;
        }
    }
}
