/*
 * Behaviour carrying a distance amount, 1 by default.
 */
namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class ExtendDistance : CardBehaviour
    {
        public int Distance = 1;
    }
}
