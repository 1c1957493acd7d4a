/*
 * Character ability coroutine run on a death, receiving the owner and the dead player.
 */
using System.Collections;

namespace Assets.Code.Model.Characters.IBehaviours
{
    public interface IWhenPlayerDie
    {
        IEnumerator ApplyAbility(Player player, Player deadPlayer);
    }
}
