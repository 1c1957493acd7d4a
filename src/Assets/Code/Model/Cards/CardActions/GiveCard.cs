/*
 * Give action holding only a serialized target; it keeps the base behaviour of never waiting on
 * another player.
 */
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardActions
{
    public class GiveCard : CardAction, ICardActionTo
    {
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
    }
}
