/*
 * Proceeds only when AIManager finds a self-discard score for the card. It then scores every
 * player in range with the shared TargetLoseLife scoring and only prefixes each comment with the
 * self-discard note.
 */
using System.Collections.Generic;
using Assets.Code.Domain.Events;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Sirenix.OdinInspector;
using UnityEngine;

public class AISpringfield : ICardAIBehaviour
{
    public List<CardScore> ComputeCardScore(Player player, Card card,
        Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        List<CardScore> listScores = new List<CardScore>();
        // Only the null check matters here; the value of the self score does not enter the target
        // scores.
        var selfScore = AIManager.Instance.DiscardCardSelfCardScore(player, card);
        if (selfScore != null)
        {
            var playersInRange = GameplayLogic.GetPlayersInRange(card);
            foreach (var iplayer in playersInRange)
            {
                var cardScore = AIManager.Instance.TargetLoseLifeCardScore(iplayer, card);
                cardScore.Comment = " discard self (1) " + cardScore.Comment;
                listScores.Add(cardScore);
            }
        }

        return listScores;
    }
}
