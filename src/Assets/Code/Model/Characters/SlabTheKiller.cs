/*
 * Has no members; it only carries the INeedTwoCounterAttack marker.
 */
using Assets.Code.Model.Characters.IBehaviours;

namespace Assets.Code.Model.Characters
{
    public class SlabTheKiller : CharacterBehaviour, INeedTwoCounterAttack
    {
    }
}
