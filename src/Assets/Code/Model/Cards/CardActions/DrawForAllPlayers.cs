/*
 * Draw action whose target is fixed: To always returns AllPlayersExceptMain, and its setter
 * discards any value assigned.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardActions
{
    public class DrawForAllPlayers : CardAction, ICardActionTo
    {
        [ShowInInspector]
        public Target To
        {
            get
            {
                return Target.AllPlayersExceptMain;
            }

            set
            {
            }
        }
    }
}
