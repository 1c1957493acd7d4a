/*
 * Start-of-turn draw in which three cards are taken from the slot zone and two of them go to the
 * hand. Bots keep the two with the highest AINaturalValue, and humans pick two in a large
 * carousel. The chosen cards are then moved to the hand.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using Assets.Code.View;
using Assets.Code.View.Game.UI;

namespace Assets.Code.Model.Characters
{
    public class KitCarlson : CharacterBehaviour, IWhenDrawCardOnStart
    {
        public IEnumerator ApplyAbility(Player player)
        {
            yield return ShowAbilityEffect(player);

            List<Card> cards = GameplayLogic.GetNextRandomCards(3, CardZone.Slot);
            List<Card> selectedCards = new List<Card>();

            if (player.IsBot)
            {
                // Sorting ascending puts the two best cards at indexes 1 and 2: the values 5, 2, 8
                // become 2, 5, 8, and the bot keeps 5 and 8.
                cards.Sort((Card c1, Card c2) => c1.DataCard.AINaturalValue.CompareTo(c2.DataCard.AINaturalValue));
                selectedCards.Add(cards[1]);
                selectedCards.Add(cards[2]);
            }
            else
            {
                IEnumerator<YieldUserInteraction> userInteraction = GameViewManager.GameView.ShowLargeCarousel(cards, 2, true, SelectionMode.Draw, player.DataCharacter.AbilityInstruction);
                yield return userInteraction;
                selectedCards.AddRange(userInteraction.Current.SelectedCards);
            }
            
            GameplayLogic.CreateEventDrawCards(player.Index, 3, selectedCards);

            yield return GameplayLogic.SelectCardAndHideCarousel(selectedCards, CardZone.Hand, player, false, false, true);
        }
    }
}
