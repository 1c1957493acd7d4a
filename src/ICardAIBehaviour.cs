/*
 * AI card hooks: ComputeCardScore rates a card for a player from role suspicion percentages keyed
 * per int. ISpecificCardAction runs a card's custom coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using UnityEngine;

public interface ICardAIBehaviour
{
    List<CardScore> ComputeCardScore(Player player, Card card, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents);
}

public interface ISpecificCardAction
{
    IEnumerator ApplyCardAction(Assets.Code.Model.Player currentPlayer);
}
