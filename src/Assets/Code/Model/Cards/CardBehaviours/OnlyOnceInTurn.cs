/*
 * Marker behaviour with no fields; only whether a card has it matters.
 */
using Assets.Code.Model.Cards.CardActions;

namespace Assets.Code.Model.Cards.CardBehaviours
{
	public class OnlyOnceInTurn : CardBehaviour
    {
    }

}
