/*
 * Marker behaviour with no data; its presence on a card is the whole signal.
 */
namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class OnlyMissingLife : CardBehaviour
    {
    }

}
