/*
 * Start-of-turn draw that may take the last discarded card as one of the two cards. Bots take it
 * when its AINaturalValue is above 4. Humans are asked with a localized question that names the
 * card style and name. Taking it moves the card to the hand and leaves one card to draw; otherwise
 * two are drawn.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using RentaBex.Bang.Logic.Gameplay;

namespace Assets.Code.Model.Characters
{
    public class PedroRamirez : CharacterBehaviour, IWhenDrawCardOnStart
    {
        public IEnumerator ApplyAbility(Player player)
        {
            var cardInDiscard = GameplayLogic.GetLastDiscardedCard().First();
            int countCardsToDraw = 2;
            bool pickCardInDiscard = false;

            // If no discarded card is returned, the card is offered to no one and two cards are
            // drawn.
            if (cardInDiscard != null)
            {
                if (player.IsBot)
                {
                    // A card with AINaturalValue 5 is taken; a card with 4 is not.
                    if (cardInDiscard.DataCard.AINaturalValue > 4)
                    {
                        pickCardInDiscard = true;
                    }
                }
                else
                {
                    string question = Tools.GetLocalizedString(player.DataCharacter.AbilityConfirmation,
                        new[] { "CARD_STYLE", cardInDiscard.DataCard.CardStyle, "CARD_NAME", cardInDiscard.DataCard.Name });
                    var userInteraction = GameViewManager.GameView.ShowMessage(question, View.MessageType.Question);
                    yield return userInteraction;

                    if (userInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
                    {
                        pickCardInDiscard = true;
                    }
                }
            }

            if (pickCardInDiscard)
            {
                yield return ShowAbilityEffect(player);
                countCardsToDraw--;
                GameplayLogic.CreateEventDrawCardFromDiscard();
                yield return GameViewManager.GameView.ShowCarousels();
                yield return GameplayLogic.MoveCardToHand(cardInDiscard, player.Index);
                GameViewManager.GameView.RefreshBoard();
            }

            // Carousels are shown here only for humans who took nothing, since the discard path
            // already showed them.
            if (countCardsToDraw == 2 && !player.IsBot)
            {
                yield return GameViewManager.GameView.ShowCarousels();
            }
            GameplayLogic.CreateEventDrawCards(player.Index, countCardsToDraw);
            yield return GameplayLogic.DistributeCards(countCardsToDraw);
            GameplayLogic.State = BangStates.MainTurn;
        }
    }
}
