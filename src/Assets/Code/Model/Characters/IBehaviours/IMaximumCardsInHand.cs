/*
 * Lets a character behaviour supply its own maximum number of cards in hand.
 */
namespace Assets.Code.Model.Characters.IBehaviours
{
    public interface IMaximumCardsInHand
    {
        int Count { get; }
    }
}
