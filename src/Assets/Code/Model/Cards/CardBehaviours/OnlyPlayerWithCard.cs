/*
 * Marker behaviour without data; its presence is what gets checked.
 */
namespace Assets.Code.Model.Cards.CardBehaviours
{
	public class OnlyPlayerWithCard : CardBehaviour
    {
    }

}
