/*
 * A card action that carries an ISpecificCardAction to run custom coroutine logic.
 */
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;

public class SpecificCardAction : CardAction
{
    public ISpecificCardAction Action;
}
