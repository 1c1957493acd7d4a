
/*
 * Behaviour holding a player count, 2 by default.
 */
namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class OnlyAlivePlayersQuantity : CardBehaviour
    {
        public int Quantity = 2;
    }

}
