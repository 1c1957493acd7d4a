/*
 * Scores the Duel and Indians cards for the AI. Each behaviour compares a target's card count,
 * scaled by RatioBangInGame, with how many Bang cards it thinks are in play. It then turns the
 * chosen targets into one life-loss evaluation from AIManager, which uses the suspicion
 * percentages. Duel builds one CardScore per qualifying target. Indians builds a single CardScore
 * that covers every vulnerable target at once.
 */
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Persistence;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Picks Duel targets the player is expected to out-shoot. A target qualifies when its total card
/// count times RatioBangInGame is at most the player's own number of BangDataCard cards. The target
/// must also be alive and in the card's range.
/// </summary>
public class AIDuel : ICardAIBehaviour
{
    public DataCard BangDataCard;
    public float RatioBangInGame = 0.29f;

    public List<CardScore> ComputeCardScore(Player player, Card card, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        List<CardScore> cardScores = new List<CardScore>();

        List<Player> allPlayers = GameplayManager.GameplayLogic.GetPlayers();
        List<Player> playersInRange = GameplayManager.GameplayLogic.GetPlayersInRange(card);

        var playerCards = GameplayManager.GameplayLogic.GetPlayerCards(player.Index);
        var allPlayersCards = GameplayManager.GameplayLogic.GetAllPlayersCards();
        // Counts only cards whose DataCard is the very BangDataCard instance. The result is a
        // whole number stored as a float so it can be compared with the scaled estimate.
        float playerBangCard = playerCards.FindAll(c => c.DataCard == BangDataCard).Count;
        foreach (Player otherPlayer in allPlayersCards.Keys)
        {
            // This is the target's total card count, not a count of its Bang cards. Scaled by the
            // ratio, it estimates how many Bang cards the target holds.
            float playerTargetBangCard = allPlayersCards[otherPlayer].Count;
            // Example: a target with 7 cards gives 7 × 0.29 = 2.03, so the player needs 3 Bang
            // cards. A target with 3 cards gives 0.87, so 1 is enough. A target with 0 cards
            // passes even when the player holds none.
            if (playerTargetBangCard * RatioBangInGame <= playerBangCard && !otherPlayer.IsDead && playersInRange.Contains(otherPlayer))
            {
                CardScore cardScore = AIManager.Instance.ComputeGameOverEvaluationWithLoseLife(player, card, allPlayers, new List<Player>() { otherPlayer }, 1, suspicionsPercents);
                cardScore.TargetPlayer = otherPlayer;
                cardScores.Add(cardScore);
            }
        }

        return cardScores;
    }
}
/// <summary>
/// Treats a target as vulnerable to Indians when its card count times RatioBangInGame is below 1.
/// With 0.29 that means at most 3 cards (3 × 0.29 = 0.87, while 4 × 0.29 = 1.16).
/// </summary>
public class AIIndians : ICardAIBehaviour
{
    public float RatioBangInGame = 0.29f;

    public List<CardScore> ComputeCardScore(Player player, Card card, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        List<CardScore> cardScores = new List<CardScore>();

        var allPlayers = GameplayManager.GameplayLogic.GetPlayers();
        var playersTargetable = GameplayManager.GameplayLogic.GetPlayers(player.Index);
        var allPlayersCards = GameplayManager.GameplayLogic.GetAllPlayersCards();
        List<Player> playersTargetVulnerable = new List<Player>();
        foreach (Player playerTargetable in allPlayersCards.Keys)
        {
            float playerTargetBangCard = allPlayersCards[playerTargetable].Count;
            if (playerTargetBangCard * RatioBangInGame < 1 && playersTargetable.Contains(playerTargetable))
            {
                playersTargetVulnerable.Add(playerTargetable);
            }
        }
        // One evaluation covers all vulnerable targets together, each losing 1 life, and
        // TargetPlayer is left unset. A score is still computed and returned when the list is
        // empty.
        CardScore cardScore = AIManager.Instance.ComputeGameOverEvaluationWithLoseLife(player, card, allPlayers, playersTargetVulnerable, 1, suspicionsPercents);
        cardScores.Add(cardScore);

        return cardScores;
    }
}
