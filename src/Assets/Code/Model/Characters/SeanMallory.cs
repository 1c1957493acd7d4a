/*
 * Sets the maximum number of cards in hand to a fixed 10.
 */
using Assets.Code.Model.Characters.IBehaviours;

namespace Assets.Code.Model.Characters
{
    public class SeanMallory : CharacterBehaviour, IMaximumCardsInHand
    {
        public int Count
        {
            get { return 10;}
        }
    }
}
