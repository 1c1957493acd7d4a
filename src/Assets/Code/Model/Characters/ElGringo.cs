/*
 * When this character is hit, it shows its ability effect and then takes one randomly picked card
 * from the hand of the player who dealt the hit.
 */
using System.Collections;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;

namespace Assets.Code.Model.Characters
{
    public class ElGringo : CharacterBehaviour, IWhenHitted
    {
        public bool OnlyIfNotMainPlayer
        {
            get { return true; }
        }
        
        public IEnumerator ApplyAbility(Player player, Player fromPlayer)
        {
            LogAbility<IWhenHitted>(player);
            
            yield return ShowAbilityEffect(player);

            // FindRandom can give null, for example on an empty hand; then only the effect plays
            // and nothing is taken.
            Card card = GameplayLogic.GetPlayerCards(fromPlayer.Index, CardZone.Hand).FindRandom();
            if (card != null)
            {
                card.ShowBack = false;
                yield return GameplayLogic.StealCard(fromPlayer, player, card);
            }
        }
    }
}
