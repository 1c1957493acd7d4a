/*
 * Button-driven ability that discards two hand cards to gain one life. ShowButton offers it only
 * while life is below MaxLife and no run is in progress. ApplyAbility sets the in-progress flag,
 * checks the hand and asks for confirmation. The player then picks two cards; events are recorded,
 * the cards are discarded and 1 life is added. Each exit path clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using Assets.Code.View;
using Assets.Code.View.Game.UI;
using I2.Loc;

namespace Assets.Code.Model.Characters
{
    public class SidKetchum : CharacterBehaviour, IActionOnButton
    {
        private bool _isAbilityCurrentlyExecuting;
        
        public bool ShowButton(Player player)
        {
            // At 3 of 4 life the button shows; at 4 of 4 it does not.
            return player.Life < player.MaxLife && !_isAbilityCurrentlyExecuting;
        }
        
        public IEnumerator ApplyAbility(Player player)
        {
            _isAbilityCurrentlyExecuting = true;
            GameViewManager.GameView.RefreshBoard();

            List<Card> cards = GameplayLogic.GetPlayerCards(player.Index, CardZone.Hand);

            // With fewer than two hand cards, the run ends with an information message and no
            // event is recorded.
            if (cards.Count < 2)
            {
                yield return GameViewManager.GameView.ShowMessage(ScriptLocalization.Game.NOT_ENOUGH_CARD_FOR_ABILITY, MessageType.Information);
                _isAbilityCurrentlyExecuting = false;
                yield break;
            }
            
            IEnumerator<YieldUserInteraction> userInteraction = GameViewManager.GameView.ShowMessage(player.DataCharacter.AbilityConfirmation, MessageType.Question);
            yield return userInteraction;

            if (userInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
            {
                
                // The carousel asks for two cards, matching the two-card check above.
                IEnumerator<YieldUserInteraction> chooseCardsInteraction = GameViewManager.GameView.ShowLargeCarousel(cards, 2, true, SelectionMode.Discard, player.DataCharacter.AbilityInstruction);
                yield return chooseCardsInteraction;

                if (chooseCardsInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
                {
                    yield return ShowAbilityEffect(player, true);
                    
                    // All events are recorded and the players refreshed before the discard and the
                    // life change run.
                    GameplayLogic.CreateEventUseAbility();
                    GameplayLogic.CreateEventDiscardCards(chooseCardsInteraction.Current.SelectedCards, player.Index);
                    GameplayLogic.CreateEventPlayerChangeLife(player.Index, 1);
                    GameplayLogic.RefreshPlayers();

                    GameViewManager.GameView.RefreshBoard();

                    yield return GameplayLogic.SelectCardAndHideCarousel(chooseCardsInteraction.Current.SelectedCards, CardZone.Discard, player, false, false, false);
                    
                    yield return GameplayLogic.ChangeLife(player.Index, 1);
                }
                else
                {
                    // Cancelling the card pick only closes the carousel, so no life is gained.
                    yield return GameViewManager.GameView.HideLargeCarousel();
                }
            }
            
            _isAbilityCurrentlyExecuting = false;
            GameViewManager.GameView.RefreshBoard();
        }
    }
}
