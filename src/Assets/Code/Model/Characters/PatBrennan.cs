/*
 * Replaces the start-of-turn draw: a human player may take one card from a chosen player's table
 * instead of drawing. After consent and a chosen player, the effect plays and a large carousel
 * lists that player's table cards. The player picks one, and the picked card is stolen. Otherwise
 * the player draws two. In each case the state returns to MainTurn, the board refreshes and local
 * player infos are turned off.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using RentaBex.Bang.Logic.Gameplay;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using Assets.Code.View;
using Assets.Code.View.Game.UI;
using I2.Loc;

namespace Assets.Code.Model.Characters
{
    public class PatBrennan : CharacterBehaviour, IWhenDrawCardOnStart
    {
        public IEnumerator ApplyAbility(Player player)
        {
            LogAbility<IWhenDrawCardOnStart>(player);
            
            int countCardsToDraw = 2;
            Dictionary<Player, List<Card>> cardsInReserve = GameplayLogic.GetAllPlayersCards(CardZone.Table);
            // Bots, and a dictionary listing no players, skip the offer and draw two.
            if (!player.IsBot && cardsInReserve.Count > 0)
            {
                IEnumerator<YieldUserInteraction> question = GameViewManager.GameView.ShowMessage(player.DataCharacter.AbilityConfirmation, MessageType.Question);
                yield return question;

                if (question.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
                {
                    // The selection state holds until the end, where MainTurn is restored.
                    GameplayLogic.State = BangStates.ChoosePlayer;
                    
                    IEnumerator<YieldUserInteraction> choosePlayer = GameViewManager.GameView.ChoosePlayer(new List<Player>(cardsInReserve.Keys), player.DataCharacter.AbilityInstruction);
                    yield return choosePlayer;

                    if (choosePlayer.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
                    {
                        yield return ShowAbilityEffect(player);
                        
                        // A confirmed player choice sets the count to 0, so taking a table card
                        // replaces both draws, not just one.
                        countCardsToDraw = 0;
                        
                        IEnumerator<YieldUserInteraction> chooseCardToSteal = GameViewManager.GameView.ShowLargeCarousel(Tools.GetCardsFromPlayersDictionary(cardsInReserve, choosePlayer.Current.SelectedPlayer), 1, true, SelectionMode.Steal, ScriptLocalization.Game.SELECT_A_CARD_TO_STEAL);
                        yield return chooseCardToSteal;
                        
                        // The first selected card is the one stolen.
                        yield return GameplayLogic.StealCard(choosePlayer.Current.SelectedPlayer, player, chooseCardToSteal.Current.SelectedCards.First());

                        GameplayLogic.CreateEventEndOfAction(false);
                    }
                }
            }

            if (countCardsToDraw > 0)
            {
                yield return GameViewManager.GameView.ShowCarousels();
                GameplayLogic.CreateEventDrawCards(player.Index, countCardsToDraw);
                yield return GameplayLogic.DistributeCards(countCardsToDraw);
            }
            GameplayLogic.State = BangStates.MainTurn;
            GameViewManager.GameView.RefreshBoard();
            
            GameViewManager.GameView.ActivateLocalPlayerInfos(false);
        }
    }
}
