/*
 * Gives a card behaviour a settable list of the card actions it carries.
 */
using System.Collections.Generic;
using Assets.Code.Model.Cards.CardActions;

namespace Assets.Code.Model.Cards.CardBehaviours
{
    public interface IBehaviourCardActions
    {
        List<CardAction> Actions { get; set; }
    }
}
