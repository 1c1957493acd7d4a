/*
 * When a player dies, this character shows its effect, records a life-change event of +2 and then
 * adds 2 life; which player died is not used.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;

namespace Assets.Code.Model.Characters
{
    public class GregDigger : CharacterBehaviour, IWhenPlayerDie
    {
        public IEnumerator ApplyAbility(Player player, Player deadPlayer)
        {
            LogAbility<IWhenPlayerDie>(player);
            
            yield return ShowAbilityEffect(player);
            GameplayLogic.CreateEventPlayerChangeLife(player.Index, 2);
            yield return GameplayLogic.ChangeLife(player.Index, 2);
        }
    }
}
