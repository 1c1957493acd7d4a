/*
 * Action with a value test and two branches. ValuesSuccess holds card value ranges, and
 * ActionsSuccess and ActionsFailure hold the follow-up actions. With inner set, GetCardActions
 * lists the action itself, then the success branch, then the failure branch, each expanded depth
 * first. Null branch lists are skipped.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace Assets.Code.Model.Cards.CardActions
{
    public class SlotMachine : CardAction
    {
        [HideReferenceObjectPicker]
        public List<CardValueRange> ValuesSuccess = new List<CardValueRange>();

        [InfoBox("Actions a effectuer en cas de succès", InfoMessageType.Info)]
        [HideReferenceObjectPicker]
        public List<CardAction> ActionsSuccess;
        [InfoBox("Actions a effectuer en cas d'échec", InfoMessageType.Info)]
        [HideReferenceObjectPicker]
        public List<CardAction> ActionsFailure;

        public override List<CardAction> GetCardActions(bool inner)
        {
            List<CardAction> cardActions = new List<CardAction>();
            cardActions.Add(this);

            if (inner)
            {
                ActionsSuccess?.ForEach(ca => { cardActions.AddRange(ca.GetCardActions(true)); });
                ActionsFailure?.ForEach(ca => { cardActions.AddRange(ca.GetCardActions(true)); });
            }

            return cardActions;
        }
    }
}
