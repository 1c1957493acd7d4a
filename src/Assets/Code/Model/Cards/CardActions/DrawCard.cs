/*
 * Draw action carrying a target plus Quantity and QuantityToChoose, both defaulting to 1. It waits
 * on another player unless its target is the current player, or is the main or target player and
 * the given player holds that role.
 */
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardActions
{
    public class DrawCard : CardAction, ICardActionTo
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

        public override bool WaitingInteractionOtherPlayer(Player player)
        {
            return !((To == Target.MainPlayer && player.IsMainPlayer) || (To == Target.TargetPlayer && player.IsTargetPlayer) || To == Target.CurrentPlayer);
        }

        public int Quantity = 1;
        public int QuantityToChoose = 1;
    }
}
