/*
 * Behaviour holding a serialized list of conditional actions as an auto-property with no
 * initializer, so the list is null until assigned or deserialized.
 */
using System.Collections.Generic;
using Assets.Code.Model.Cards.CardActions;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class BeforeCounterAttack : CardBehaviour
    {
        [OdinSerialize, HideReferenceObjectPicker]
        public List<CardAction> ConditionalActions
        {
            get; set;
        }
    }
}
