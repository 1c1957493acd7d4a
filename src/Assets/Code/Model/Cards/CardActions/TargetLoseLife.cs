using Sirenix.Serialization;
using System;
using UnityEngine;

namespace Assets.Code.Model.Cards.CardActions
{
    [Serializable]
    public class TargetLoseLife : CardAction, ICardActionTo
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
            bool b1 = To == Target.MainPlayer && player.IsMainPlayer;
            bool b2 = To == Target.TargetPlayer && player.IsTargetPlayer;
            bool b3 = To == Target.CurrentPlayer;
            bool b4 = To == Target.AllPlayersExceptMain && !player.IsMainPlayer;
            return !(b1 || b2 || b3 || b4);
        }

        public bool CanBeAvoid = true;

        public int Quantity = 1;

        public bool IsAnimationHit = true;
    }
}
