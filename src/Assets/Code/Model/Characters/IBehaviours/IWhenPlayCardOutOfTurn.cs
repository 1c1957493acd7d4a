/*
 * Character ability coroutine for cards played out of turn, given the current card.
 */
using System.Collections;
using Assets.Code.Model.Cards;

namespace Assets.Code.Model.Characters.IBehaviours
{
    public interface IWhenPlayCardOutOfTurn
    {
        IEnumerator ApplyAbility(Player player, Card currentCard);
    }
}
