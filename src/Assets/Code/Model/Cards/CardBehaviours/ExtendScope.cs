/*
 * Behaviour carrying a scope amount, 1 by default.
 */
namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class ExtendScope : CardBehaviour
    {
        public int Scope = 1;
    }
}
