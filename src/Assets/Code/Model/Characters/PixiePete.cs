/*
 * Start-of-turn draw of three cards after the effect is shown. The carousels are shown first only
 * for human players, and the draw event records the same count of 3.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;

namespace Assets.Code.Model.Characters
{
    public class PixiePete : CharacterBehaviour, IWhenDrawCardOnStart
    {
        public IEnumerator ApplyAbility(Player player)
        {
            LogAbility<IWhenDrawCardOnStart>(player);
            
            yield return ShowAbilityEffect(player);
            
            if (!player.IsBot)
            {
                yield return GameViewManager.GameView.ShowCarousels();
            }
            GameplayLogic.CreateEventDrawCards(player.Index, 3);
            yield return GameplayLogic.DistributeCards(3);
        }
    }
}
