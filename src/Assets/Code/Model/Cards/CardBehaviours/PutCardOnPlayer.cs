/*
 * Behaviour with player-selection settings (Self, an excluded role, OnlyPlayerWithCards and a
 * distance type) plus a list of actions exposed through IBehaviourCardActions. The action list
 * starts empty.
 */
using System.Collections.Generic;
using Assets.Code.Model.Cards.CardActions;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class PutCardOnPlayer : CardBehaviour, IBehaviourCardActions
    {
        public bool Self;
        public bool ExludeRole;

        /// <summary>
        /// Shown in the editor only while ExludeRole is on.
        /// </summary>
        [ShowIf("ExludeRole")]
        public PlayerRole RoleExcluded;

        public bool OnlyPlayerWithCards;

        public DistanceType DistanceType = DistanceType.InRangeAttack;

        [ShowIf("ShowMaximumRange")]
        public int MaximumRange = 1;

        [OdinSerialize, HideReferenceObjectPicker]
        private List<CardAction> _actions = new List<CardAction>();
        public List<CardAction> Actions
        {
            get
            {
                return _actions;
            }
            set
            {
                _actions = value;
            }
        }

        /// <summary>
        /// MaximumRange is shown in the editor only when DistanceType is MaximumWithScope.
        /// </summary>
        private bool ShowMaximumRange()
        {
            return DistanceType == DistanceType.MaximumWithScope;
        }
    }
}
