/*
 * When a player dies, this character shows its effect, records a draw event for 2 cards and deals
 * 2 cards to its own index.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;

namespace Assets.Code.Model.Characters
{
    public class HerbHunter : CharacterBehaviour, IWhenPlayerDie
    {
        public IEnumerator ApplyAbility(Player player, Player deadPlayer)
        {
            LogAbility<IWhenPlayerDie>(player);
            
            yield return ShowAbilityEffect(player);
            GameplayLogic.CreateEventDrawCards(player.Index, 2);
            yield return GameplayLogic.DistributeCards(2, player.Index);
        }
    }
}
