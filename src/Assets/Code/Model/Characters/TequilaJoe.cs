/*
 * When this character plays BeerDataCard, it reports ReplaceCardAction as true and adds 2 life,
 * recording the +2 event before ChangeLife runs. CanApply rejects every other card, so other cards
 * never trigger it.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;

namespace Assets.Code.Model.Characters
{
    public class TequilaJoe : CharacterBehaviour, IWhenPlayCard
    {
        public DataCard BeerDataCard;
        
        public bool ReplaceCardAction => true;

        public IEnumerator ApplyAbility(Player player, Card cardPlayed)
        {
            LogAbility<IWhenPlayCard>(player);
            
            yield return ShowAbilityEffect(player);
            
            GameplayLogic.CreateEventPlayerChangeLife(player.Index, 2);
            yield return GameplayLogic.ChangeLife(player.Index, 2);
        }

        public bool CanApply(Card card)
        {
            return card.DataCard == BeerDataCard;
        }
    }
}
