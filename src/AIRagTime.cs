/*
 * Scores this card only when AIManager returns a score for discarding it from the AI player's own
 * side. For each player in range, the score is then the card's AICoeff if that player's first
 * score from ComputeCardScorePlayers beats the self-discard score, and zero otherwise.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Domain.Events;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.Model.Characters;
using UnityEngine;

public class AIRagTime : ICardAIBehaviour
{
    public List<CardScore> ComputeCardScore(Player player, Card card,
        Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        List<CardScore> listScores = new List<CardScore>();
        var selfScore = AIManager.Instance.DiscardCardSelfCardScore(player, card);
        if (selfScore != null)
        {
            var playersInRange = GameplayLogic.GetPlayersInRange(card);
            foreach (var iplayer in playersInRange)
            {
                // A null first entry makes the lifted comparison false, so other is 0; a tie also
                // gives 0.
                var other = AIManager.Instance.ComputeCardScorePlayers(iplayer.Index, false).First()?.Score >
                            selfScore.Score
                    ? 1f
                    : 0f;

                var cardScore = new CardScore(card, iplayer, TacticType.Offensive);
                cardScore.Score = card.DataCard.AICoeff * other;
                cardScore.Comment =
                    $" discard self (1) discard other {cardScore.Score} - ({card.DataCard.AICoeff}*1*{other})";
                listScores.Add(cardScore);
            }
        }

        return listScores;
    }
}
