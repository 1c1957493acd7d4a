/*
 * Behaviour holding a maximum scope, 1 by default.
 */
namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class UnlimitedBangs : CardBehaviour
    {
        public int MaximumScope = 1;
    }

}
