/*
 * Describes a discard step: which card (any, a specific definition, a counter attack card or this
 * card), how many, from which zone, who chooses, and follow-up actions for when the discard can or
 * cannot be made. The editor hides the standard fields when the card to discard is this card. In
 * that case the To setter also forces the current player as the target.
 */
using Assets.Code.Domain.Cards;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.Code.Model.Cards.CardActions
{
    [Serializable]
    public class DiscardCard : CardAction, ICardActionTo
    {
        [OdinSerialize, TabGroup("Conditions"), ShowIf("ShowStandardCategory")]
        public Target _to;
        public Target To
        {
            get
            {
                return _to;
            }

            // Which is read at assignment time, so it must be set before To; setting To first and
            // then switching Which to This leaves the earlier target in place.
            set
            {
                if (Which == DiscardCardType.This)
                    _to = Target.CurrentPlayer;
                else
                    _to = value;
            }
        }

        [TabGroup("Conditions")]
        [LabelText("Which Card")]
        public DiscardCardType Which = DiscardCardType.Any;

        [TabGroup("Conditions"), ShowIf("ShowSpecificCategory")]
        public DataCard SpecificCardToDiscard;

        [TabGroup("Conditions"), ShowIf("ShowStandardCategory")]
        public int Quantity = 1;

        [TabGroup("Conditions"), ShowIf("ShowStandardCategory")]
        public Target WhoChoose; 

        [TabGroup("Conditions"), ShowIf("ShowStandardCategory")]
        public CardZone CardZone;

        [TabGroup("Conditions"), ShowIf("ShowStandardCategory")]
        public bool IsMandatory = true;

        [TabGroup("Actions")]
        [HideReferenceObjectPicker]
        public List<CardAction> IfCanDiscard = new List<CardAction>();

        [TabGroup("Actions")]
        [HideReferenceObjectPicker]
        public List<CardAction> IfCantDiscard = new List<CardAction>();

        public DiscardCard()
        {

        }

        public DiscardCard(CardZone cardZone, DiscardCardType discardCardType, int quantity)
        {
            CardZone = cardZone;
            Which = discardCardType;
            Quantity = quantity;
        }

        private bool ShowStandardCategory()
        {
            return Which != DiscardCardType.This;
        }

        /// <summary>
        /// Only the Specific choice shows the definition field in the editor.
        /// </summary>
        private bool ShowSpecificCategory()
        {
            return Which == DiscardCardType.Specific;
        }

        /// <summary>
        /// No wait when the chooser is the current player, or is the main or target player and the
        /// given player holds that role; every other combination waits.
        /// </summary>
        public override bool WaitingInteractionOtherPlayer(Player player)
        {
            return !((WhoChoose == Target.MainPlayer && player.IsMainPlayer) || (WhoChoose == Target.TargetPlayer && player.IsTargetPlayer) || WhoChoose == Target.CurrentPlayer);
        }

        public override List<CardAction> GetCardActions(bool inner)
        {
            List<CardAction> cardActions = new List<CardAction>();
            cardActions.Add(this);

            // Without inner, only this action is returned. With inner, the can-discard branch
            // comes before the can't-discard branch, each expanded depth first; null branches are
            // skipped.
            if (inner)
            {
                IfCanDiscard?.ForEach(ca => { cardActions.AddRange(ca.GetCardActions(true)); });
                IfCantDiscard?.ForEach(ca => { cardActions.AddRange(ca.GetCardActions(true)); });
            }

            return cardActions;
        }

        public string GetCardNameToDiscard()
        {
            // SpecificCardToDiscard must be assigned in this case, since its KeyName is read.
            if (Which == DiscardCardType.Specific)
                return "a " + SpecificCardToDiscard.KeyName;
            if (Which == DiscardCardType.CounterAttack)
                return "counter attack card";
            if (Which == DiscardCardType.Any)
                return "any card";
            // Reached for This and for any value not matched above.
            return "this card";
        }
    }
}
