/*
 * Scores this card against each other player as an offensive target by multiplying two tuned
 * curves. One curve reads the target's game-over evaluation from AIManager, and the other reads an
 * estimate of the attack cards that target holds. Candidates are the keys of the hand-and-reserve
 * card map. A candidate is dropped if it is the Sheriff, out of range, or likely to share the AI
 * player's role.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Domain.Cards;
using Assets.Code.Domain.Events;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Sirenix.OdinInspector;
using UnityEngine;

public class AIJail : ICardAIBehaviour
{
    [HideReferenceObjectPicker] public AnimationCurve GameOverCurve;
    [HideReferenceObjectPicker] public AnimationCurve AttackCurve;
    /// <summary>
    /// Weight given to each hand card in the attack estimate; reserve cards count in full, but only
    /// when they carry a TargetLoseLife action.
    /// </summary>
    public float RatioAttackInGame = 0.29f;

    /// <summary>
    /// A target whose suspicion of holding the AI player's role is at or above this fraction is
    /// never targeted.
    /// </summary>
    public float ThresholdSameRole = 0.6f;

    public List<CardScore> ComputeCardScore(Player player, Card card,
        Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        var listScores = new List<CardScore>();
        var players = GameplayLogic.GetPlayers();
        var playablePlayers = GameplayLogic.GetPlayersInRange(card);
        var allCards = GameplayLogic.GetAllPlayersCards(CardZone.Hands | CardZone.Reserve, false);
        var dicGameOver = AIManager.Instance.GameOverEvaluationPerPlayer(player, players, suspicionsPercents);
        foreach (var iplayer in allCards.Keys)
        {
            var playerGameOver = dicGameOver[iplayer.Index];
            var sameRole = false;

            // Both suspicionsPercents and dicGameOver need an entry for every candidate index; a
            // missing role key only leaves sameRole false.
            if (suspicionsPercents[iplayer.Index].ContainsKey(player.Role))
            {
                sameRole = suspicionsPercents[iplayer.Index][player.Role] >= ThresholdSameRole;
            }

            if (iplayer.Role == PlayerRole.Sheriff) continue;
            if (sameRole) continue;
            if (!playablePlayers.Contains(iplayer)) continue;

            var numberInFrontOfPlayer = allCards[iplayer]
                .FindAll(c => c.Zone == CardZone.Hands).Count;

            // Example: two reserve cards with TargetLoseLife and five hand cards give 2 + 5 * 0.29
            // = 3.45.
            var inGameEvaluate = allCards[iplayer]
                .FindAll(c => c.Zone == CardZone.Reserve && c.GetCardActionOfType<TargetLoseLife>() != null)
                .Count + numberInFrontOfPlayer * RatioAttackInGame;
            // A NaN is only logged, and the curve evaluation below still runs with it.
            if (float.IsNaN(playerGameOver))
            {
                Debug.LogError($"Game overr NaN for {iplayer.Role}");
            }

            var valueOverCurve = GameOverCurve.Evaluate(playerGameOver);
            var valueAttackCurve = AttackCurve.Evaluate(inGameEvaluate);
            var cardScore = new CardScore(card, iplayer, TacticType.Offensive);
            cardScore.Score = valueOverCurve * valueAttackCurve;
            cardScore.Comment =
                $"({card.DataCard.AICoeff}*<color=#585858>{(playerGameOver * 100f):0}%-></color>{valueOverCurve:0.##}*<color=#585858>{inGameEvaluate:0}-></color>{valueAttackCurve:0.##})";
            listScores.Add(cardScore);
        }

        return listScores;
    }
}
