/*
 * Button ability that trades one life point for two cards after the player confirms. A flag keeps
 * ShowButton false during the run and is cleared once it ends, whatever the answer.
 */
using System.Collections;
using Assets.Code.Manager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.View;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class ChuckWengam : CharacterBehaviour, IActionOnButton
    {
        bool _isAbilityCurrentlyExecuting;

        public IEnumerator ApplyAbility(Player player)
        {
            _isAbilityCurrentlyExecuting = true;
            GameViewManager.GameView.RefreshBoard();
            var userInteraction = GameViewManager.GameView.ShowMessage(player.DataCharacter.AbilityConfirmation, View.MessageType.Question);
            yield return userInteraction;
            // Only a Resume answer applies the cost: the use and life events are recorded, life
            // drops by one, two cards are dealt and players are refreshed.
            if (userInteraction.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
            {
                yield return ShowAbilityEffect(player);
                GameplayManager.GameplayLogic.CreateEventUseAbility();
                GameplayManager.GameplayLogic.CreateEventPlayerChangeLife(player.Index, -1);                
                yield return GameplayManager.GameplayLogic.ChangeLife(player.Index, -1);
                GameplayManager.GameplayLogic.CreateEventDrawCards(player.Index, 2);
                yield return GameplayManager.GameplayLogic.DistributeCards(2);
                GameplayManager.GameplayLogic.RefreshPlayers();
            }
            _isAbilityCurrentlyExecuting = false;
            GameViewManager.GameView.RefreshBoard();
        }
        /// <summary>
        /// Requiring Life above 1 keeps the cost from taking the last point, so at Life 2 the
        /// ability leaves 1.
        /// </summary>
        public bool ShowButton(Player player) { return player.Life > 1 && !_isAbilityCurrentlyExecuting; }
    }
}
