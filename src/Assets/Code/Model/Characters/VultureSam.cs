/*
 * When a player dies, this character takes all of that player's cards from every zone, one steal
 * at a time. The effect is shown only if there is at least one card.
 */
using System.Collections;
using System.Linq;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;

namespace Assets.Code.Model.Characters
{
    public class VultureSam : CharacterBehaviour, IWhenPlayerDie
    {
        public IEnumerator ApplyAbility(Player player, Player deadPlayer)
        {
            LogAbility<IWhenPlayerDie>(player);
            var cards = GameplayLogic.GetPlayerCards(deadPlayer.Index, CardZone.All);

            if (cards.Count > 0)
            {
                yield return ShowAbilityEffect(player);
            }

            foreach (var deadPlayerCard in cards)
            {
                // Each steal uses a new Card that copies the data, zone, Id and owner index, with
                // the context reset to Default.
                var card = new Card(deadPlayerCard.DataCard, deadPlayerCard.Zone, CardContext.Default, 0, deadPlayerCard.Id, deadPlayer.Index, true);
                yield return GameplayLogic.StealCard(deadPlayer, player, card);
            }
            
        }
    }
}
