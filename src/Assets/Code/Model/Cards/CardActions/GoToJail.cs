/*
 * Marker action with no data; its type alone identifies the step.
 */
using System;

namespace Assets.Code.Model.Cards.CardActions
{
    [Serializable]
    public class GoToJail : CardAction
    {
    }
}
