/*
 * Lets a card action expose and change the Target it applies to.
 */
using UnityEngine;


namespace Assets.Code.Model.Cards.CardActions
{
    public interface ICardActionTo
    {
        Target To { get; set; }
    }
}
