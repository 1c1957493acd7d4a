/*
 * Character ability run as a coroutine when attacked, with the attacking card exposed as
 * CardAttack.
 */
using System.Collections;

namespace Assets.Code.Model.Characters.IBehaviours
{
    internal interface IWhenAttacked
    {
        DataCard CardAttack { get; set;  }

        IEnumerator ApplyAbility(Player player);
    }
}
