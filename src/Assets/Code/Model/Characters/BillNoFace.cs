/*
 * Start-of-turn draw rule for one character: it derives a card count from lost life, records the
 * draw event, shows the carousels and deals that many cards.
 */
using System.Collections;
using Assets.Code.Manager;
using Assets.Code.Model.Characters.IBehaviours;

namespace Assets.Code.Model.Characters
{
    public class BillNoFace : CharacterBehaviour, IWhenDrawCardOnStart
    {
        public IEnumerator ApplyAbility(Player player)
        {
            ShowAbilityEffect(player);
            yield return ShowAbilityEffect(player);
            // One card plus one per lost life point, so MaxLife 4 and Life 1 give 4 cards.
            int countCardsToDraw = 1 + (player.MaxLife - player.Life);
            GameplayManager.GameplayLogic.CreateEventDrawCards(player.Index, countCardsToDraw);
            yield return GameViewManager.GameView.ShowCarousels();
            yield return GameplayManager.GameplayLogic.DistributeCards(countCardsToDraw);
        }
    }
}
