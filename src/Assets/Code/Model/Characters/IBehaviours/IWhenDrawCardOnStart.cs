/*
 * Character ability coroutine tied to drawing cards at the start of a turn.
 */
using System.Collections;

namespace Assets.Code.Model.Characters.IBehaviours
{
    internal interface IWhenDrawCardOnStart
    {
        IEnumerator ApplyAbility(Player player);
    }
}
