/*
 * Button-driven ability: the player discards one Permanent card from hand and then draws two.
 * ShowButton offers the button while fewer than two ability uses are counted and no run is in
 * progress. ApplyAbility sets the in-progress flag and asks for confirmation. The player then
 * picks the card in a large carousel, and events are recorded before the discard and the draw run.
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
    public class JoseDelgado : CharacterBehaviour, IActionOnButton
    {
        /// <summary>
        /// True while ApplyAbility runs so ShowButton hides the button; each exit path of
        /// ApplyAbility clears it.
        /// </summary>
        private bool _isAbilityCurrentlyExecuting;
        
        public bool ShowButton(Player player)
        {
            // A count below 2 allows a first and a second use: a count of 1 still shows the
            // button, a count of 2 hides it.
            return GameplayLogic.GetCountAbilityUsed() < 2 && !_isAbilityCurrentlyExecuting;
        }
        
        public IEnumerator ApplyAbility(Player player)
        {
            List<Card> permanentCards = GameplayLogic.GetPlayerCards(player.Index, CardZone.Hand, TypeCard.Permanent);
            _isAbilityCurrentlyExecuting = true;

            // With no Permanent card in hand, only an information message is shown and no use is
            // recorded.
            if (permanentCards.Count == 0)
            {
                yield return GameViewManager.GameView.ShowMessage(ScriptLocalization.Game.NOT_ENOUGH_BLUE_CARDS_FOR_ABILITY, MessageType.Information);
                _isAbilityCurrentlyExecuting = false;
                yield break;
            }
            
            IEnumerator<YieldUserInteraction> userInteraction = GameViewManager.GameView.ShowMessage(player.DataCharacter.AbilityConfirmation, MessageType.Question);
            yield return userInteraction;

            if (userInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
            {
                
                IEnumerator<YieldUserInteraction> chooseCardsInteraction = GameViewManager.GameView.ShowLargeCarousel(permanentCards, 1, true, SelectionMode.Discard, player.DataCharacter.AbilityInstruction);
                yield return chooseCardsInteraction;

                if (chooseCardsInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
                {
                    GameplayLogic.CreateEventUseAbility();
                    GameplayLogic.CreateEventDiscardCards(chooseCardsInteraction.Current.SelectedCards, player.Index);

                    // The button is turned off before the discard and draw steps run.
                    GameViewManager.GameView.DeactivateSpecialActionButton();
                    
                    yield return GameplayLogic.SelectCardAndHideCarousel(chooseCardsInteraction.Current.SelectedCards, CardZone.Discard, player, false, false, true);

                    yield return ShowAbilityEffect(player);
                    
                    GameplayLogic.CreateEventDrawCards(player.Index, 2);
                    yield return GameplayLogic.DistributeCards(2);
                }
                else
                {
                    // Cancelling the card choice only closes the carousel; no use is recorded.
                    yield return GameViewManager.GameView.HideLargeCarousel();
                }
            }
            
            _isAbilityCurrentlyExecuting = false;
            GameViewManager.GameView.RefreshBoard();
        }
    }
}
