/*
 * Replaces the start-of-turn draw of two cards. A human player is asked whether to take one random
 * card from the hand of a chosen player. If they consent and choose a player, that card is stolen
 * and only one card is then drawn. A refusal or a cancelled choice leaves the normal draw of two.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using RentaBex.Bang.Logic.Gameplay;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using Assets.Code.View;
using I2.Loc;

namespace Assets.Code.Model.Characters
{
    public class JesseJones : CharacterBehaviour, IWhenDrawCardOnStart
    {
        public IEnumerator ApplyAbility(Player player)
        {
            LogAbility<IWhenDrawCardOnStart>(player);
            
            int countCardsToDraw = 2;
            Dictionary<Player, List<Card>> cardsInHand = GameplayLogic.GetAllPlayersCards(CardZone.Hand);
            // The offer is made only when some player is listed with hand cards and the player is
            // human; bots always draw two.
            if (cardsInHand.Count > 0 && !player.IsBot)
            {
                IEnumerator<YieldUserInteraction> question = GameViewManager.GameView.ShowMessage(player.DataCharacter.AbilityConfirmation, MessageType.Question);
                yield return question;

                if (question.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
                {
                    // State stays on player selection while the choice is open and is set back to
                    // MainTurn at the end.
                    GameplayLogic.State = BangStates.ChoosePlayer;
                    
                    IEnumerator<YieldUserInteraction> userInteraction = GameViewManager.GameView.ChoosePlayer(new List<Player>(cardsInHand.Keys), player.DataCharacter.AbilityInstruction);
                    yield return userInteraction;

                    if (userInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
                    {
                        Card cardToSteal = Tools.GetCardsFromPlayersDictionary(cardsInHand, userInteraction.Current.SelectedPlayer).FindRandom();
                        
                        // The card is made visible and available before the steal, and the draw
                        // count drops from 2 to 1.
                        cardToSteal.ShowBack = false;
                        cardToSteal.IsAvailable = true;
                        countCardsToDraw--;
                        
                        yield return ShowAbilityEffect(player);
                        yield return GameViewManager.GameView.ShowCarousels();
                        yield return GameplayLogic.StealCard(userInteraction.Current.SelectedPlayer, player, cardToSteal);
                    }
                }
            }

            // The steal path already showed the carousels, so they are shown here only when
            // nothing was stolen.
            if (countCardsToDraw == 2)
            {
                yield return GameViewManager.GameView.ShowCarousels();
            }
            GameplayLogic.CreateEventDrawCards(player.Index, countCardsToDraw);
            yield return GameplayLogic.DistributeCards(countCardsToDraw);
            GameplayLogic.State = BangStates.MainTurn;
        }
    }
}
