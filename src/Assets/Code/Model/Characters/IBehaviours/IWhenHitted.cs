/*
 * Character ability coroutine run on a hit, receiving the hit player and fromPlayer.
 */
using System.Collections;

namespace Assets.Code.Model.Characters.IBehaviours
{
    public interface IWhenHitted
    {
        IEnumerator ApplyAbility(Player player, Player fromPlayer);

        bool OnlyIfNotMainPlayer { get; }
    }
}
