/*
 * Character ability coroutine run when a player's hand becomes empty.
 */
using System.Collections;
using Assets.Code.Model;

public interface IWhenNoMoreCardInHand
{
    IEnumerator ApplyAbility(Player player);
}
