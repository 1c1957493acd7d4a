/*
 * Start-of-turn behaviour with a SolvingOrder integer, 0 by default, and a list of actions exposed
 * through IBehaviourCardActions. The list starts empty, and the setter can replace it, including
 * with null.
 */
using System.Collections.Generic;
using Assets.Code.Model.Cards.CardActions;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardBehaviours
{
	public class StartOfTurn : CardBehaviour, IBehaviourCardActions
    {
        public int SolvingOrder;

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
    }
}
