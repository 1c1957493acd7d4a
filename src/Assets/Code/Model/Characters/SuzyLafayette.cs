/*
 * When this character has no more cards in hand, it shows its effect, records a draw event and
 * deals one card to its own index.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;

namespace Assets.Code.Model.Characters
{
    public class SuzyLafayette : CharacterBehaviour, IWhenNoMoreCardInHand
    {
        public IEnumerator ApplyAbility(Player player)
        {
            LogAbility<IWhenNoMoreCardInHand>(player);
            
            yield return ShowAbilityEffect(player);

            GameplayLogic.CreateEventDrawCards(player.Index);
            yield return GameplayLogic.DistributeCards(1, player.Index);
        }
    }
}
