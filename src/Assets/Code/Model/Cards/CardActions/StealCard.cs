/*
 * Steal action carrying a target, a card zone and a quantity defaulting to 1. It keeps the base
 * check, so it never waits on another player.
 */
using Assets.Code.Domain.Cards;
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardActions
{
    public class StealCard : CardAction, ICardActionTo
    {
        public CardZone CardZone;

        [OdinSerialize]
        Target _to;
        public Target To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }

        public int Quantity = 1;
    }
}
