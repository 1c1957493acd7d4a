/*
 * Adds extra distance from an Odin-serialized field that defaults to 1 and can be changed per
 * instance.
 */
using Assets.Code.Model.Characters.IBehaviours;
using Sirenix.Serialization;

namespace Assets.Code.Model.Characters
{
    public class PaulRegret : CharacterBehaviour, IExtendDistance
    {
        public int ExtraDistance
        {
            get { return _extraDistance; }
        }
        
        [OdinSerialize] private int _extraDistance = 1;
    }
}
