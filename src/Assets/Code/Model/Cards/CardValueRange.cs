/*
 * Maps an inclusive point range, 2 to 11 by default, to a single card value.
 */
namespace Assets.Code.Model.Cards
{
    public class CardValueRange
    {
        public CardValue Value = CardValue.Heart;
        public int MinimumPoint = 2;
        public int MaximumPoint = 11;
    }
}
