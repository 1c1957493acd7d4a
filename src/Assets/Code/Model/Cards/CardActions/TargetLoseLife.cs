/*
 * Life-loss action with a target, an amount defaulting to 1, and the CanBeAvoid and IsAnimationHit
 * flags, both on by default.
 */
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

        /// <summary>
        /// Unlike the other targeted actions, this check also accepts AllPlayersExceptMain: no wait
        /// is needed when that target meets a non-main player. E.g. To = AllPlayersExceptMain with
        /// the main player makes every flag false, so the result is true and the action waits.
        /// </summary>
        public override bool WaitingInteractionOtherPlayer(Player player)
        {
            bool targetsMainPlayer = To == Target.MainPlayer && player.IsMainPlayer;
            bool targetsTargetPlayer = To == Target.TargetPlayer && player.IsTargetPlayer;
            bool targetsCurrentPlayer = To == Target.CurrentPlayer;
            bool targetsOtherPlayer = To == Target.AllPlayersExceptMain && !player.IsMainPlayer;
            return !(targetsMainPlayer || targetsTargetPlayer || targetsCurrentPlayer || targetsOtherPlayer);
        }

        public bool CanBeAvoid = true;

        public int Quantity = 1;

        public bool IsAnimationHit = true;
    }
}
