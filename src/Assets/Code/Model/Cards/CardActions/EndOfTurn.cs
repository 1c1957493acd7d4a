/*
 * End-of-turn action with a flag, on by default, for discarding excess cards.
 */
using System;

namespace Assets.Code.Model.Cards.CardActions
{
    [Serializable]
    public class EndOfTurn : CardAction
    {
        public bool DiscardExcessCards = true;
    }
}
