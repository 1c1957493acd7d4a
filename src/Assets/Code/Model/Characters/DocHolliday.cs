/*
 * Button ability that discards two cards from hand to fire a Bang, built from DataCardBang, at a
 * chosen player. The flow is a hand-size check, a confirmation and a large carousel for picking
 * two cards. Then come the discard events, a range lookup for the Bang, the player choice and
 * PutCard.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Model.Cards;
using Assets.Code.View.Game.UI;
using Assets.Code.View;
using I2.Loc;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class DocHolliday : CharacterBehaviour, IActionOnButton
    {
        public DataCard DataCardBang;
        public bool ShowButton(Player player)
        {
            // The button stays visible only while GetCountAbilityUsed returns 0.
            return GameplayManager.GameplayLogic.GetCountAbilityUsed() < 1;
        }

        public IEnumerator ApplyAbility(Player player)
        {
            List<Card> cards = GameplayManager.GameplayLogic.GetPlayerCards(player.Index, CardZone.Hand);
            // Fewer than two cards in hand ends the ability with an information message, and
            // nothing is spent.
            if (cards.Count < 2)
            {
                yield return GameViewManager.GameView.ShowMessage(ScriptLocalization.Game.NOT_ENOUGH_CARD_FOR_ABILITY, View.MessageType.Information);
                yield break;
            }

            var userInteraction = GameViewManager.GameView.ShowMessage(player.DataCharacter.AbilityConfirmation, View.MessageType.Question);
            yield return userInteraction;
            if (userInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
            {
               var chooseCardsInteraction = GameViewManager.GameView.ShowLargeCarousel(cards, 2, true, SelectionMode.Discard, turnInformation: player.DataCharacter.AbilityInstruction);
               yield return chooseCardsInteraction;
               if (chooseCardsInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
               {
                    GameplayManager.GameplayLogic.CreateEventUseAbility();
                    GameplayManager.GameplayLogic.CreateEventDiscardCards(chooseCardsInteraction.Current.SelectedCards, player.Index);
                    // The state becomes ChoosePlayer before the player pick, which is the state
                    // that lets PlayerUI slices highlight on hover.
                    GameplayManager.GameplayLogic.State = RentaBex.Bang.Logic.Gameplay.BangStates.ChoosePlayer;
                    yield return GameViewManager.GameView.HideLargeCarousel(chooseCardsInteraction.Current.SelectedCards, CardZone.Discard, true, true);

                    yield return ShowAbilityEffect(player);
                    // The Bang is created on the fly in the Hand zone and Play context, owned by
                    // this player, and its range decides which players can be picked.
                    Card cardBang = new Card(DataCardBang, CardZone.Hand, CardContext.Play, -1, -1, player.Index, true);
                    List<Player> players = GameplayManager.GameplayLogic.GetPlayersInRange(cardBang);
                    var choosePlayer = GameViewManager.GameView.ChoosePlayer(players, player.DataCharacter.AbilityInstruction2);
                    yield return choosePlayer;
                    // A missing selection passes a null index to PutCard.
                    yield return GameplayManager.GameplayLogic.PutCard(cardBang, choosePlayer.Current.SelectedPlayer?.Index);
               }
               else yield return GameViewManager.GameView.HideLargeCarousel(null, null, false, true);
            }
        }
    }
}
