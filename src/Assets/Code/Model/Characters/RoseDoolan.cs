/*
 * Adds extra scope from an Odin-serialized field that defaults to 1 and can be changed per
 * instance.
 */
using Assets.Code.Model.Characters.IBehaviours;
using Sirenix.Serialization;

namespace Assets.Code.Model.Characters
{
    public class RoseDoolan : CharacterBehaviour, IExtendScope
    {
        public int ExtraScope
        {
            get { return _extraScope; }
        }
        
        [OdinSerialize] private int _extraScope = 1;	
    }
}
