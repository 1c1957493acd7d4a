/*
 * Behaviour exposing its actions through IBehaviourCardActions. The backing field starts null and
 * stays so until assigned or deserialized, so readers must check it.
 */
using System.Collections.Generic;
using Assets.Code.Model.Cards.CardActions;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class WhenCardRemoved : CardBehaviour, IBehaviourCardActions
    {
        [OdinSerialize, HideReferenceObjectPicker]
        private List<CardAction> _actions;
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
