/*
 * Base type for serialized card actions. By default an action never waits on another player, and
 * GetCardActions returns a new list holding only itself. Subclasses with nested actions extend it
 * to flatten their trees.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards.CardBehaviours;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Assets.Code.Model.Cards.CardActions
{
    [Serializable]
    public class CardAction
    {
        [HideInInspector]
        public int IndexAction;

        public virtual bool WaitingInteractionOtherPlayer(Player player)
        {
            return false;
        }

        public virtual List<CardAction> GetCardActions(bool inner)
        {
            List<CardAction> cardActions = new List<CardAction>();
            cardActions.Add(this);

            return cardActions;
        }
    }
}
