/*
 * When this character plays a card out of turn, it shows its effect and draws with the default
 * count, unless the card is DuelDataCard, which ends the coroutine at once.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;

namespace Assets.Code.Model.Characters
{
    public class MollyStark : CharacterBehaviour, IWhenPlayCardOutOfTurn
    {
        public DataCard DuelDataCard;
        
        public IEnumerator ApplyAbility(Player player, Card card)
        {
            if (card.DataCard == DuelDataCard) yield break;
            
            LogAbility<IWhenPlayCardOutOfTurn>(player);
            
            yield return ShowAbilityEffect(player);

            GameplayLogic.CreateEventDrawCards(player.Index);
            yield return GameplayLogic.DistributeCards();
        }
    }
}
