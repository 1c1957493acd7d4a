/*
 * Start-of-turn draw where every seat gets cards. After the effect and the carousels, seats 1 up
 * to the seat count are dealt in order: two cards for the owner and one for each other seat.
 */
using System.Collections;
using Assets.Code.Manager;
using Assets.Code.Model.Characters.IBehaviours;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class ClausTheSaint : CharacterBehaviour, IWhenDrawCardOnStart
    {
        public IEnumerator ApplyAbility(Player player)
        {
            yield return ShowAbilityEffect(player);

            yield return GameViewManager.GameView.ShowCarousels();

            // Seat indices are 1-based here, so with 4 seats 5 cards are dealt in all.
            for (int i = 1; i <= GameplayManager.GameplayLogic.GameState.PlayerSeats.Count; ++i)
            {
                int cardCount = (player.Index == i) ? 2 : 1;
                GameplayManager.GameplayLogic.CreateEventDrawCards(i, cardCount);
                yield return GameplayManager.GameplayLogic.DistributeCards(cardCount, i);
            }
        }
    }
}
