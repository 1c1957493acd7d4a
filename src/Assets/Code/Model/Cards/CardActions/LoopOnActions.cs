/*
 * Empty action type; the type itself is the only information it carries.
 */
namespace Assets.Code.Model.Cards.CardActions
{
	public class LoopOnActions : CardAction
    {
    }
}
