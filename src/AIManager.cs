/*
 * Drives computer-controlled players in a Bang-style card game as a Unity singleton. PlayAI first
 * replays the history of targeted plays to estimate how likely each hidden player is to hold each
 * role. It then repeatedly scores every playable card and target through GetCardScores and the
 * per-action scorers. Each score is compared with a threshold taken from role curves and game
 * progression, and the AI plays a random pick among the best margins until the turn ends. Separate
 * coroutine pairs answer discard, steal and draw choices by filling a shared YieldUserInteraction,
 * while GameOverEvaluation turns expected life per camp into win estimates for area attacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Domain.Cards;
using Assets.Code.Logic.Engine;
using Assets.Code.Manager;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.Model.Cards.CardBehaviours;
using Assets.Code.Model.Characters.IBehaviours;
using RentaBex.Common.Plugin.Manager.Coroutine;
using Sirenix.OdinInspector;
using UnityEngine;

public class AIManager : SerializedMonoBehaviour
{
    /// <summary>
    /// Tuning asset holding the curves, coefficients and progression steps read by every scorer
    /// below; it must be assigned before PlayAI runs.
    /// </summary>
    [InlineEditor]
    public DataAI AI;
    /// <summary>
    /// Set in OnEnable, so the most recently enabled component is the one reached through it;
    /// GameOverEvaluationPerPlayer calls GameOverEvaluation through this reference.
    /// </summary>
    public static AIManager Instance;
    /// <summary>
    /// Added to every progression value in ComputeProgressionPercent, both for the live turn and
    /// for each replayed historical card, which shifts every curve lookup later in the game.
    /// </summary>
    public int BaseProgression;
    /// <summary>
    /// Loop flag for PlayAI: cleared at the start of the turn and set once the engine reports the
    /// turn over or no card clears its threshold.
    /// </summary>
    [HideInInspector]
    public bool EndOfTurn;
    /// <summary>
    /// Inspector-only debug rows: index 0 is a header row built without a player, followed by one
    /// row per AI player, found by PlayerId and refreshed each turn.
    /// </summary>
    [TableList]
    public List<BangSuspicion> Suspicions = new List<BangSuspicion>();

    private void OnEnable()
    {
        Instance = this;
    }

    public IEnumerator PlayAI(Player player)
    {
        // The field keeps its value from the previous AI turn, so it must be cleared here or the
        // play loop below would not run at all.
        EndOfTurn = false;

        // Suspicions are computed once per turn and reused for every card in this turn, so plays
        // made during the turn do not change them.
        var suspicionsPercents = ComputePlayersSuspicions(player);

        List<Player> players = GameplayLogic.GameEngine.Computation.Players;

        // The header row is created on the first AI turn; Refresh(null) only writes player names
        // into it because there are no percentages to copy.
        if (Suspicions.Count == 0)
        {
            Suspicions.Add(new BangSuspicion(null, players, true));
            Suspicions[0].Refresh(null);
        }

        var bs = Suspicions.Find(s => s.PlayerId == player.Index);
        if (bs == null)
        {
            bs = new BangSuspicion(player, players, false);
            Suspicions.Add(bs);
        }

        bs.Refresh(suspicionsPercents);

        // Each pass scores the whole hand again because the previous play changed cards, life
        // totals and ranges.
        while (!EndOfTurn)
        {
            List<CardScore> cardScores = GetCardScores(player, suspicionsPercents);

            // Reset to zero on every pass so ComputeProgressionPercent fetches a fresh value from
            // GameplayLogic instead of reusing the previous one.
            int progressionValue = 0;
            float progressionPercent = ComputeProgressionPercent(ref progressionValue);

            Log($"Progression value / percent : {progressionValue} / {progressionPercent:P2}");

            // Role-specific curves give, for each target role, a threshold that varies with game
            // progression; offensive plays use one set and support plays the other.
            BangCurve offensiveCurve = AI.OffensiveCurves.Find(bc => bc.Role == player.Role);
            BangCurve supportCurve = AI.SupportCurves.Find(bc => bc.Role == player.Role);


            float maxGap = 0f;
            List<Tuple<CardScore, float, float>> bestCardScores = new List<Tuple<CardScore, float, float>>();
            foreach (CardScore cardScore in cardScores)
            {
                BangCurve bangCurve = null;

                float psScore = 0f;
                float cardscoreTargetRoleScore = 0f;
                float cardScoreScore = 0;

                // Plays aimed at the AI itself, such as equipment, draws or self-heals, get a
                // fixed threshold of 1 instead of a role curve.
                if (cardScore.TargetPlayer.Equals(player))
                {
                    cardScoreScore = 1f;
                }
                else
                {
                    if (cardScore.Tactic == TacticType.Offensive)
                    {
                        bangCurve = offensiveCurve;
                    }
                    else if (cardScore.Tactic == TacticType.Support)
                    {
                        bangCurve = supportCurve;
                    }
                    
                    // Expected threshold over the target's possible roles, each weighted by its
                    // suspicion. Example: a target at 0.5 Outlaw and 0.5 Deputy with curve values
                    // 0.2 and 0.8 gives psScore 0.5.
                    foreach (var role in suspicionsPercents[cardScore.TargetPlayer.Index].Keys)
                    {
                        psScore += suspicionsPercents[cardScore.TargetPlayer.Index][role] * bangCurve.Curve[role].Evaluate(progressionPercent);
                    }

                    // Blends the threshold for the target's real role with the suspicion-weighted
                    // one. With omniscience 0.3, real-role value 0.2 and psScore 0.5 the result is
                    // 0.3*0.2 + 0.7*0.5 = 0.41, scaled to 41 to match the range of card scores.
                    float omniscienceCoeff = AI.OmniscienceCurve.Evaluate(progressionPercent);
                    cardscoreTargetRoleScore = bangCurve.Curve[cardScore.TargetPlayer.Role].Evaluate(progressionPercent);

                    cardScoreScore = omniscienceCoeff * cardscoreTargetRoleScore + (1f - omniscienceCoeff) * psScore;
                    cardScoreScore *= 100f;
                }

                // A play qualifies only when its score meets its threshold; score 60 against
                // threshold 41 gives gap 19. maxGap starts at 0, so it ends as the largest
                // qualifying gap.
                float gap = cardScore.Score - cardScoreScore;
                if (gap >= 0f)
                {
                    if (gap > maxGap)
                    {
                        maxGap = gap;
                    }
                    bestCardScores.Add(new Tuple<CardScore, float, float>(cardScore, cardScoreScore, gap));
                }

                string discardString = cardScore.AnonymousCard == false && cardScore.DiscardedCards.Count > 0 ? " discard " + cardScore.DiscardedCards.First().DataCard.name : "";
                Log("<b>"+player.Name+"</b> - " + $"{cardScore.Card.DataCard.name} - {cardScore.Tactic} on {cardScore.TargetPlayer.Name}" + cardScore.Comment + $"{discardString}: {(int)cardScore.Score} / {(int)cardScoreScore} ({(int)(psScore*100)} / {(int)(cardscoreTargetRoleScore*100)})");
            }

            // Keeps only plays within ToleranceRange of the best margin; with maxGap 19 and
            // tolerance 5, gaps below 14 are dropped, and one of the survivors is chosen at
            // random.
            bestCardScores.RemoveAll(bcs => bcs.Item3 < maxGap - AI.ToleranceRange);

            Tuple<CardScore, float, float> bestCardScore = bestCardScores.FindRandom();
            if (bestCardScore != null)
            {
                string debugSring = bestCardScore.Item1.AnonymousCard == false && bestCardScore.Item1.DiscardedCards.Count > 0 ? "discard " + bestCardScore.Item1.DiscardedCards.First().DataCard.name + " " : "";
                Log("<b>"+player.Name+"</b> ===> <b> Play " + $"{bestCardScore.Item1.Card.DataCard.name} - {bestCardScore.Item1.Tactic} on {bestCardScore.Item1.TargetPlayer.Name} " + $"{debugSring}: {(int)bestCardScore.Item1.Score} / {(int)bestCardScore.Item2}</b>");
                // Shows the chosen card and then passes it to the game logic, yielding both in
                // sequence before checking whether the turn is over.
                yield return GameViewManager.GameView.ShowAIPlayingCard(bestCardScore.Item1.Card, bestCardScore.Item1.TargetPlayer.Index);

                yield return GameplayLogic.PutCard(bestCardScore.Item1.Card, bestCardScore.Item1.TargetPlayer.Index);

                // When the turn is not over, the loop scores the new situation again and may play
                // another card.
                if (GameplayLogic.IsPlayerTurnOver(player.Index))
                {
                    EndOfTurn = true;
                }
            }
            else
            {
                // When no score reaches its threshold, the AI ends its own turn through
                // GameplayLogic.EndOfTurn.
                Log("<b>"+player.Name+"</b> ===> <b>Not enough good card to play</b>");
                EndOfTurn = true;
                yield return GameplayLogic.EndOfTurn(null, true);
            }
        }
    }


    private float ComputeProgressionPercent(ref int progressionValue)
    {
        // Zero means the live game progression is used; callers that replay history pass their own
        // nonzero total. Because the parameter is by ref, the caller's variable also receives
        // BaseProgression.
        if (progressionValue == 0)
        {
            progressionValue = GameplayLogic.GetProgressionValue(AI.ProgressionPerTurn);
        }
        progressionValue += BaseProgression;

        float progressionPercent = 0f;
        // Piecewise-linear map: [0, Step1) goes to [0, 0.3), [Step1, Step2) to [0.3, 0.6), and
        // from Step2 up to Step3 to [0.6, 1.0]. With steps 10, 20 and 40, a value of 15 gives 0.45
        // and a value of 30 gives 0.8.
        if (progressionValue < AI.ProgressionLevelStep1)
        {
            progressionPercent = (float) progressionValue / AI.ProgressionLevelStep1 * 0.3f;
        }
        else if (progressionValue < AI.ProgressionLevelStep2)
        {
            progressionPercent = 0.3f + (float) (progressionValue - AI.ProgressionLevelStep1) / (AI.ProgressionLevelStep2 - AI.ProgressionLevelStep1) * 0.3f;
        }
        else if (progressionValue >= AI.ProgressionLevelStep2)
        {
            progressionPercent = 0.6f + (float) (progressionValue - AI.ProgressionLevelStep2) / (AI.ProgressionLevelStep3 - AI.ProgressionLevelStep2) * 0.4f;
        }

        // Values at or past Step3, and negative values, are clamped into [0, 1], which is the
        // input range of every curve.
        progressionPercent = Mathf.Clamp01(progressionPercent);
        return progressionPercent;
    }

    /// <summary>
    /// Starts DiscardCardAsync through CoroutineManager and yields the same YieldUserInteraction
    /// object, whose SelectedCards and Return the async side fills in.
    /// </summary>
    public IEnumerator<YieldUserInteraction> DiscardOrStealCard(int targetPlayerId, bool isTargetCurrentPlayer, CardAction cardAction, List<Card> cards, int quantity)
    {
        YieldUserInteraction yieldUserInteraction = new YieldUserInteraction();
        CoroutineManager.StartCoroutine(DiscardCardAsync(targetPlayerId, isTargetCurrentPlayer, cardAction, cards, quantity, yieldUserInteraction));
        yield return yieldUserInteraction;
    }

    public IEnumerator DiscardCardAsync(int targetPlayerId, bool isTargetCurrentPlayer, CardAction cardAction, List<Card> cards, int quantity, YieldUserInteraction yieldUserInteraction)
    {
        // Caps the number of picks at the number of offered cards, so an over-large request takes
        // every card.
        quantity = Math.Min(cards.Count, quantity);

        List<CardScore> cardScores = new List<CardScore>();
        List<Card> bestDiscardedCards = new List<Card>();

        // When choosing among its own cards, it ranks the offered cards by its own valuation,
        // highest score first, and takes the top ones.
        if (isTargetCurrentPlayer)
        {
            List<Card> allCards = GameplayLogic.GetPlayerCards(targetPlayerId, CardZone.All, TypeCard.All);
            cardScores.AddRange(cards.ConvertAll(c => ComputeCardScore(targetPlayerId, true, false, c, allCards))); 
            cardScores.Sort((s1, s2) => s1.Score.CompareTo(s2.Score));
            cardScores.Reverse();
            bestDiscardedCards = cardScores.ConvertAll(cs => cs.Card);
        }
        else
        {
            // When choosing from another player, it reuses the steal or discard scorer for the
            // current card against that one target. It ranks the results ascending and flattens
            // each score's DiscardedCards in that order.
            Player currentPlayer = GameplayLogic.CurrentPlayer;
            Player targetPlayer = GameplayLogic.GetPlayer(targetPlayerId);

            if (cardAction is StealCard)
            {
                cardScores = StealCardCardScore(currentPlayer, GameplayLogic.CurrentCard, (StealCard) cardAction, new List<Player>{targetPlayer});
            }
            else
            {
                cardScores = DiscardCardCardScore(currentPlayer, GameplayLogic.CurrentCard, (DiscardCard) cardAction, new List<Player>{targetPlayer});
            }

            cardScores.Sort((s1, s2) => s1.Score.CompareTo(s2.Score));
            foreach (CardScore cardScore in cardScores)
            {
                bestDiscardedCards.AddRange(cardScore.DiscardedCards);
            }
        }

        // The first quantity cards become the answer and are turned face up; Resume tells the
        // waiting side to continue.
        for (int i = 0; i < quantity; i++)
        {
            Card card = bestDiscardedCards[i];
            card.ShowBack = false;
            yieldUserInteraction.SelectedCards.Add(card);
        }

        yieldUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
        yield return yieldUserInteraction;
    }

    /// <summary>
    /// Same wrapper pattern as DiscardOrStealCard, used for choosing which of several offered cards
    /// to draw.
    /// </summary>
    public IEnumerator<YieldUserInteraction> DrawCard(int targetPlayerId, List<Card> cards, int quantity)
    {
        YieldUserInteraction yieldUserInteraction = new YieldUserInteraction();
        CoroutineManager.StartCoroutine(DrawCardAsync(targetPlayerId, cards, quantity, yieldUserInteraction));
        yield return yieldUserInteraction;
    }

    public IEnumerator DrawCardAsync(int targetPlayerId, List<Card> cards, int quantity, YieldUserInteraction yieldUserInteraction)
    {
        quantity = Math.Min(cards.Count, quantity);

        List<Card> allCards = GameplayLogic.GetPlayerCards(targetPlayerId, CardZone.All, TypeCard.All);
        List<CardScore> cardScores = new List<CardScore>();
        // Ranks the offered cards by the AI's own valuation, highest first, and takes them from
        // the front. Each taken card is removed, so the next iteration gets the next best.
        cardScores.AddRange(cards.ConvertAll(c => ComputeCardScore(targetPlayerId, true, false, c, allCards))); 
        cardScores.Sort((s1, s2) => s1.Score.CompareTo(s2.Score));
        cardScores.Reverse();

        for (int i = 0; i < quantity; i++)
        {
            CardScore cs = cardScores.First();
            cardScores.Remove(cs);

            yieldUserInteraction.SelectedCards.Add(cs.Card);
        }

        yieldUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
        yield return yieldUserInteraction;
    }

    /// <summary>
    /// Produces every candidate play of the AI as a CardScore, one per card and target, and for
    /// discard or steal one per chosen card as well. The AIBehaviour and action branches multiply
    /// their scores by the card's AICoeff.
    /// </summary>
    private List<CardScore> GetCardScores(Player player, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents, List<Card> cardsToCompute = null)
    {
        List<CardScore> cardScores = new List<CardScore>();

        // When cardsToCompute is supplied, the two RemoveAll calls below filter that caller's list
        // in place.
        List<Card> cards = cardsToCompute ?? GameplayLogic.GetPlayerCards(player.Index, CardZone.All, TypeCard.All);
        // Permanent cards already in Reserve are in play and are not candidates, and unavailable
        // cards cannot be played.
        cards.RemoveAll(c => c.DataCard.TypeCard == TypeCard.Permanent && c.Zone == CardZone.Reserve);
        cards.RemoveAll(c => c.IsAvailable == false);
        
        foreach (Card card in cards)
        {
            PutCardOnPlayer putCardOnPlayer = card.GetBehaviourOfType<PutCardOnPlayer>();

            IBehaviourCardActions behaviourCardActions = card.GetBehaviourOfType<IBehaviourCardActions>();

            // A card-specific AI behaviour replaces all of the generic scoring below; its scores
            // are then multiplied by AICoeff.
            if (card.DataCard.AIBehaviour != null)
            {
                List<CardScore> concernedCardScores = card.DataCard.AIBehaviour.ComputeCardScore(player, card, suspicionsPercents);
                concernedCardScores.ForEach(cs => cs.Score *= card.DataCard.AICoeff);
                cardScores.AddRange(concernedCardScores);

            }
            // Si TypeCard est pending et la carte est en main
            else if (card.DataCard.TypeCard == TypeCard.Pending && card.Zone == CardZone.Hand)
            {
                // Pending cards in hand are valued with ComputeCardScore, then a roll against
                // ChanceToPlayPendingCard zeroes the score to hold the card back. A chance of 0.4
                // keeps the card unplayed on about 60% of passes.
                CardScore cardScore = ComputeCardScore(player.Index, true, true, card, cards);

                bool playCard = UnityEngine.Random.value < AI.ChanceToPlayPendingCard;
                if (!playCard)
                {
                    cardScore.Comment += $" do not play card (random < {AI.ChanceToPlayPendingCard * 100f:.##}%)";
                }

                cardScore.Tactic = TacticType.Equipment;
                cardScore.Score *= playCard ? 1f : 0f;
                cardScores.Add(cardScore);
            }
            else if (card.DataCard.TypeCard == TypeCard.Permanent && card.Zone == CardZone.Hand)
            {
                // Permanent cards in hand get ComputeCardScore, which zeroes weapons weaker than
                // the equipped one when forPlaying is true. Their target is the AI itself, so
                // PlayAI compares them with the fixed threshold of 1.
                CardScore cardScore = ComputeCardScore(player.Index, true, true, card, cards);

                cardScore.Tactic = TacticType.Equipment;
                cardScores.Add(cardScore);
            }
            // Si carte action, give, discard, steal
            else if (behaviourCardActions != null && card.IsAvailable && !cardScores.Exists(cs => cs.Card.DataCard == card.DataCard))
            {
                // Only the first card with a given DataCard reaches here, because copies would
                // give identical scores. Targets are the players in range when the card is put on
                // a player, otherwise only the AI itself.
                List<Player> playersInRange = new List<Player>();
                if (putCardOnPlayer != null) // Si la carte doit être posée sur un Player
                {
                    playersInRange = GameplayLogic.GetPlayersInRange(card);
                }
                else
                {
                    playersInRange.Add(player);
                }

                // C'est soit une action soit un skill
                CardAction cardAction = behaviourCardActions.Actions.First();
                // Only the first action of the card is scored here; ComputeCardScoreFromCardAction
                // expands any chained follow-up actions itself.
                List<CardScore> cardScoresFromAction = ComputeCardScoreFromCardAction(player, card, cardAction, false, playersInRange, suspicionsPercents);

                cardScoresFromAction.ForEach(cs => cs.Score *= card.DataCard.AICoeff);
                cardScores.AddRange(cardScoresFromAction);
            }
        }

        // Dead targets are removed last, so the scores from every branch above are covered.
        cardScores.RemoveAll(cs=> cs.TargetPlayer.IsDead);

        return cardScores;
    }

    /// <summary>
    /// Dispatches on the concrete CardAction type to the matching scorer, then expands discard
    /// follow-ups. The inner flag marks a recursive call made for a follow-up action.
    /// </summary>
    private List<CardScore> ComputeCardScoreFromCardAction(Player player, Card card, CardAction cardAction, bool inner, List<Player> playersInRange, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        TargetLoseLife targetLoseLifeCard = cardAction as TargetLoseLife;
        TargetGainLife targetGainLifeCard = cardAction as TargetGainLife;
        DiscardCard discardCard = cardAction as DiscardCard;
        StealCard stealCard = cardAction as StealCard;
        DrawCard drawCard = cardAction as DrawCard;

        List<CardScore> cardScores = new List<CardScore>();
        List<CardScore> finalCardScores = new List<CardScore>();

        List<CardAction> availableActions = new List<CardAction>();

        if (targetLoseLifeCard != null)
        {
            cardScores.AddRange(TargetLoseLifeCardScore(player, card, targetLoseLifeCard, playersInRange, inner, suspicionsPercents));
        }
        else if (targetGainLifeCard != null)
        {
            cardScores.AddRange(TargetGainLifeCardScore(player, card, targetGainLifeCard, playersInRange));
        }
        else if (discardCard != null)
        {
            cardScores.AddRange(DiscardCardCardScore(player, card, discardCard, playersInRange));

            // A self discard is followed by its IfCanDiscard actions and any other discard by
            // IfCantDiscard. These are scored against the players that each discard score lists as
            // concerned.
            if (discardCard.To == Target.Self)
            {
                availableActions.AddRange(discardCard.IfCanDiscard);
            }
            else
            {
                availableActions.AddRange(discardCard.IfCantDiscard);
            }
        }
        else if (stealCard != null)
        {
            cardScores.AddRange(StealCardCardScore(player, card, stealCard, playersInRange));
        }
        else if (drawCard != null)
        {
            cardScores.AddRange(DrawCardCardScore(player, card, drawCard, playersInRange));
        }
        else
        {
            // Action types without a scorer fall back to a fixed score of 1 on the AI itself.
            CardScore cardScore = new CardScore(card, player, TacticType.Offensive);
            cardScore.Score = 1f;
            cardScores.Add(cardScore);
        }

        foreach (CardScore cardScore in cardScores)
        {
            // Without follow-ups, a score passes through unchanged. With follow-ups, the base
            // score is replaced by the follow-up scores, each multiplied by it and with the
            // comments joined; a base of 1 and a follow-up of 0.7 give 0.7.
            if (availableActions.Count == 0)
            {
                finalCardScores.Add(cardScore);
            }

            foreach (CardAction availableAction in availableActions)
            {
                foreach (CardScore concernedCardScore in ComputeCardScoreFromCardAction(player, card, availableAction, true, cardScore.ConcernedPlayers, suspicionsPercents))
                {
                    concernedCardScore.Comment = cardScore.Comment + concernedCardScore.Comment;
                    concernedCardScore.Score *= cardScore.Score;
                    finalCardScores.Add(concernedCardScore);
                }
            }
        }

        return finalCardScores;
    }

    /// <summary>
    /// Scores every card of a player, optionally leaving out one card matched by Index and Zone.
    /// The result is ascending (weakest first) for the current player and descending otherwise.
    /// </summary>
    public List<CardScore> ComputeCardScorePlayers(int targetPlayerId, bool isTargetCurrentPlayer, bool forPlaying = false, Card cardToRemove = null)
    {
        List<CardScore> cardScores = new List<CardScore>();

        List<Card> cards = GameplayLogic.GetPlayerCards(targetPlayerId, CardZone.All, TypeCard.All);

        if (cardToRemove != null)
        {
            cards.RemoveAll(c => c.Index == cardToRemove.Index && c.Zone == cardToRemove.Zone);
        }
        cardScores = cards.ConvertAll(c => ComputeCardScore(targetPlayerId, isTargetCurrentPlayer, forPlaying, c, cards)); 
        cardScores.Sort((cs1, cs2) => cs1.Score.CompareTo(cs2.Score));
        if (!isTargetCurrentPlayer)
            cardScores.Reverse();
        return cardScores;
    }

    /// <summary>
    /// Values a single card. For the current player it starts from AINaturalValue. For others,
    /// hidden hand cards get NeutralNaturalValue and visible board cards their natural value. The
    /// tactic defaults to Offensive.
    /// </summary>
    public CardScore ComputeCardScore(int targetPlayerId, bool isTargetCurrentPlayer, bool forPlaying, Card card, List<Card> cards)
    {
        Player targetPlayer = GameplayLogic.GetPlayer(targetPlayerId);

        CardScore cardScore = new CardScore(card, targetPlayer, TacticType.Offensive);
        if (isTargetCurrentPlayer)
        {
            cardScore.Score = card.DataCard.AINaturalValue;

            // Adjusts only non-immediate cards still in hand, meaning cards that would be equipped
            // when played.
            if (card.Zone == CardZone.Hand && card.DataCard.TypeCard != TypeCard.Immediate)
            {
                // An identical card already in Reserve makes this copy worth less, scaled by
                // DuplicateCoeff.
                if (cards.Exists(c => c.DataCard == card.DataCard && c.Zone == CardZone.Reserve))
                {
                    cardScore.Score *= cardScore.Card.DataCard.DuplicateCoeff;
                }
                else if (card.Is<IsWeapon>() && card.DataCard.AINaturalValue < targetPlayer.DataCardWeapon.AINaturalValue)
                {
                    // A weapon weaker than the equipped one is not played at all (score 0) when
                    // scoring for play, and is only reduced by DuplicateCoeff when scoring for
                    // keep or discard choices.
                    if (forPlaying)
                    {
                        cardScore.Score *= 0;   // Don't play this card
                    }
                    else
                    {
                        cardScore.Score *= cardScore.Card.DataCard.DuplicateCoeff;
                    }
                }
            }
        }
        else 
        {
            if (card.Zone == CardZone.Hand)
            {
                cardScore.Score = AI.NeutralNaturalValue;
            }
            else // Si sur le plateau la carte a juste une valeur par défaut
            {
                cardScore.Score = card.DataCard.AINaturalValue;
            }
        }
        return cardScore;
    }

    /// <summary>
    /// Sums GetCardValue over the list, giving 0 for an empty list.
    /// </summary>
    private float GetCardsValues(List<Card> cards)
    {
        float values = 0f;
        cards.ForEach(c => values += GetCardValue(c));
        return values;
    }

    /// <summary>
    /// Only Reserve cards are visible, so only they use their own value; other cards count as
    /// NeutralNaturalValue. One Reserve card worth 3 and two hand cards with a neutral value of 1
    /// total 5.
    /// </summary>
    private float GetCardValue(Card card)
    {
        if (card.Zone == CardZone.Reserve)
        {
            return card.DataCard.AINaturalValue;
        }
        else
        {
            return AI.NeutralNaturalValue;
        }
    }

    /// <summary>
    /// Weight for removing a given card. Cards without an AIDiscardCoeff list get the neutral coeff
    /// for any tactic, and Reserve cards use their configured entry for the tactic. Otherwise
    /// Offensive falls back to the neutral coeff and any other tactic to 0.
    /// </summary>
    private float GetDiscardCardCoeff(Card card, TacticType tactic)
    {
        if (card.DataCard.AIDiscardCoeff == null)
        {
            return AI.NeutralDiscardCardCoeff;
        }

        if (card.Zone == CardZone.Reserve)
        {
            CardTacticZone cardTacticZone = card.DataCard.AIDiscardCoeff.Find(dc => dc.Tactic == tactic);

            if (cardTacticZone != null)
            {
                return cardTacticZone.Coeff;
            }
        }

        return tactic == TacticType.Offensive ? AI.NeutralDiscardCardCoeff : 0f;
    }

    /// <summary>
    /// Matches keys by Index rather than by key equality, so any Player object with the same index
    /// is found. When the player is absent it returns a fresh empty T, such as an empty card list,
    /// so the caller's loop does nothing.
    /// </summary>
    private T GetPlayerDicValue<T>(Dictionary<Player, T> dic, Player player) where T : class, new()
    {
        foreach (Player key in dic.Keys)
        {
            if (key.Index == player.Index)
            {
                return dic[key];
            }
        }

        // Valeur par défaut si pas de player trouvé dans la liste
        return new T();
    }

    /// <summary>
    /// TargetPlayer cards give one score per player in range, but none when inner, because a
    /// follow-up cannot choose a new single target. Area cards that hit everyone except the AI give
    /// one 1-or-0 score from the game-over evaluation. Any other target gives no score.
    /// </summary>
    private List<CardScore> TargetLoseLifeCardScore(Player player, Card card, TargetLoseLife targetLoseLifeCard, List<Player> playersInRange, bool inner, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        List<CardScore> cardScores = new List<CardScore>();
        if (targetLoseLifeCard.To == Target.TargetPlayer)
        {
            if (!inner)
            {
                cardScores.AddRange(playersInRange.ConvertAll(p => TargetLoseLifeCardScore(p, card)));
            }
        }
        else if (targetLoseLifeCard.To == Target.AllPlayersExceptMain)
        {
            List<Player> allPlayers = GameplayLogic.GetPlayers();
            List<Player> targetPlayers = allPlayers.FindAll(p => p.Index != player.Index);
            CardScore gameOverEvaluationCardScore = ComputeGameOverEvaluationWithLoseLife(player, card, allPlayers, targetPlayers, targetLoseLifeCard.Quantity, suspicionsPercents);
            cardScores.Add(gameOverEvaluationCardScore);
        }

        return cardScores;
    }

    public CardScore TargetLoseLifeCardScore(Player targetPlayer, Card card)
    {
        // Weight of one hand card as a possible defense, compared with a counter-attack card in
        // Reserve, which counts fully.
        const float coeffBarrel = 0.108333334f;

        List<Card> cards = GameplayLogic.GetPlayerCards(targetPlayer.Index, CardZone.All, TypeCard.All);
        float nbBarrel = cards.FindAll(c => c.Zone == CardZone.Reserve && c.Is<CounterAttack>()).Count;
        float nbPending = cards.FindAll(c => c.Zone == CardZone.Hand).Count;
        // One counter-attack card in Reserve and 3 cards in hand give defenseNb = 1 +
        // 3*coeffBarrel.
        float defenseNb = nbBarrel + nbPending * coeffBarrel;

        CardScore cardScore = new CardScore(card, targetPlayer, TacticType.Offensive);
        // Weaker targets are worth more: Life 1 of MaxLife 4 adds 1.0 and Life 4 of 4 adds 0.25 on
        // top of BaseAttackValue. DefenseCurve then scales the result by the estimated defenses.
        // AICoeff appears only in the log text, because callers apply it.
        float value = AI.BaseAttackValue + (1f - (float)(targetPlayer.Life - 1) / targetPlayer.MaxLife);
        float reduction = AI.DefenseCurve.Evaluate(defenseNb);
        cardScore.Comment = $" lose life ({card.DataCard.AICoeff}*{value:0.##}*{defenseNb:0.##}->{reduction:0.##})";
        cardScore.Score = value * reduction;
        return cardScore;
    }

    /// <summary>
    /// With no players in range, as for a self-heal, the AI itself is the only target.
    /// </summary>
    private List<CardScore> TargetGainLifeCardScore(Player player, Card card, TargetGainLife targetGainLifeCard, List<Player> playersInRange)
    {
        List<CardScore> cardScores = new List<CardScore>();

        List<Player> targets = new List<Player>();
        if (playersInRange == null || playersInRange.Count == 0)
        {
            targets.Add(player);
        }
        else
        {
            targets = playersInRange;
        }

        foreach (Player targetPlayer in  targets)
        {
            // Relative life gain: Life 2 gaining 1 gives 1.5. The score is zeroed when fewer
            // points are missing than Quantity, so Life 4 of MaxLife 4 gaining 1 scores 0.
            float value = (float)(targetPlayer.Life + targetGainLifeCard.Quantity) / targetPlayer.Life;

            if (targetPlayer.MaxLife - targetPlayer.Life < targetGainLifeCard.Quantity)
            {
                value *= 0f;
            }

            CardScore cardScore = new CardScore(card, targetPlayer, TacticType.Support);
            cardScore.Comment = $" gain life ({card.DataCard.AICoeff}*{value:0.##})";
            cardScore.Score = value;
            cardScores.Add(cardScore);
        }

        return cardScores;
    }

    /// <summary>
    /// Scores discarding from other players. Cards in the action's zone are first gathered for
    /// every player to give an average card count and an average total value per player, which
    /// serve as baselines.
    /// </summary>
    private List<CardScore> DiscardCardCardScore(Player player, Card card, DiscardCard discardCard, List<Player> playersInRange)
    {
        List<CardScore> cardScores = new List<CardScore>();

        float globalAverageValue = 0f;
        float globalAverageNbCards = 0f;

        Dictionary<Player, List<Card>> allCards = GameplayLogic.GetAllPlayersCards(discardCard.CardZone, false, true);
        if (allCards.Values.Count > 0)
        {
            // The count is averaged as it is summed, while values are summed and then divided by
            // the number of players. Players holding 2, 4 and 3 cards give an average count of 3.
            foreach (Player p in allCards.Keys)
            {
                globalAverageNbCards += (float) allCards[p].Count / allCards.Keys.Count;
                globalAverageValue += GetCardsValues(allCards[p]);
            }
            globalAverageValue /= allCards.Values.Count;
        }

        if (discardCard.To == Target.TargetPlayer)
        {
            foreach (Player targetPlayer in playersInRange)
            {
                List<Card> targetPlayerCards = GetPlayerDicValue(allCards, targetPlayer);

                CardScore concernedCardScore = null;
                
                foreach (Card discardableCard in targetPlayerCards)
                {
                    if (discardableCard.Zone != CardZone.Reserve)
                    {
                        if (cardScores.Exists(cs => cs.Card.Zone == CardZone.Hand && cs.TargetPlayer == targetPlayer))
                        {
                            continue;   // On ne compte qu'une seule fois le score d'une carte dans la main
                        }
                    }

                    float targetPlayerValues = GetCardsValues(targetPlayerCards);

                    CardScore targetCardScore = new CardScore(card, targetPlayer, TacticType.Offensive, discardableCard);
                    float discardCoeff = GetDiscardCardCoeff(discardableCard, TacticType.Offensive);
                    // Score = discard coeff × (target's card count / average count) × (target's
                    // total value / average value). A target with twice the average cards and 1.5
                    // times the average value, at coeff 0.8, scores 2.4.
                    float nbCardsValue = (float)targetPlayerCards.Count / globalAverageNbCards;
                    float targetValue = targetPlayerValues / globalAverageValue;
                    targetCardScore.Comment = $" discard target ({card.DataCard.AICoeff}*{discardCoeff:0.##}*{nbCardsValue:0.##}*{targetValue:0.##})";
                    // Hand cards are unseen, so the choice of card is anonymous and the logs leave
                    // out its name.
                    targetCardScore.AnonymousCard = discardableCard.Zone == CardZone.Hand;
                    targetCardScore.Score = discardCoeff * nbCardsValue * targetValue;

                    // For each target, only the lowest-scoring card is kept as that target's
                    // score.
                    if (concernedCardScore == null || targetCardScore.Score < concernedCardScore.Score)
                    {
                        concernedCardScore = targetCardScore;
                    }
                }

                if (concernedCardScore != null)
                {
                    cardScores.Add(concernedCardScore);
                }
            }
        }
        else if (discardCard.To == Target.AllPlayersExceptMain)
        {
            // Area discard scores 1 whenever the average card count is above zero. It targets the
            // AI itself but lists all players as ConcernedPlayers so follow-up actions are scored
            // against each of them.
            CardScore concernedCardScore = new CardScore(card, player, TacticType.Offensive);
            if (globalAverageNbCards > 0)
            {
                concernedCardScore.ConcernedPlayers.AddRange(GameplayLogic.GetPlayers());
                concernedCardScore.Comment = " discard all (1)";
                concernedCardScore.Score = 1;
                cardScores.Add(concernedCardScore);
            }
        }
        else if (discardCard.To == Target.Self)
        {
            // Discard self
            CardScore cardScore = DiscardCardSelfCardScore(player, card);
            // A self discard is offered only when DiscardCardSelfCardScore accepts it;
            // ConcernedPlayers carries the range into the follow-up actions.
            if (cardScore != null)
            {
                cardScore.ConcernedPlayers = playersInRange;
                cardScores.Add(cardScore);
            }
        }
        

        return cardScores;
    }

    /// <summary>
    /// Accepts discarding one of its own cards (score 1) when more than 2 other cards remain, or
    /// when the weakest remaining card scores below NeutralNaturalValue; otherwise it returns null.
    /// The card that triggered the action is left out by Id.
    /// </summary>
    public CardScore DiscardCardSelfCardScore(Player player, Card card)
    {
        List<Card> playerCards = GameplayLogic.GetPlayerCards(player.Index, CardZone.All, TypeCard.All);
        playerCards.RemoveAll(c => c.Id == card.Id); // Je retire la carte qui a généré l'action

        List<CardScore> playerCardScores = playerCards.ConvertAll(c => ComputeCardScore(player.Index, true, true, c, playerCards));
        playerCardScores.Sort((cs1, cs2) => cs1.Score.CompareTo(cs2.Score));
        bool delete = playerCardScores.First()?.Score < AI.NeutralNaturalValue;

        if (playerCards.Count > 2 || delete)
        {
            CardScore cardScore = new CardScore(card, player, TacticType.Offensive);
            cardScore.Comment = " discard self (1)";
            cardScore.Score = 1;
            return cardScore; 
        }

        return null;
    }

    /// <summary>
    /// Works like DiscardCardCardScore but keeps every stealable card, each with two scores.
    /// Offensive uses the same count-times-value formula. Support drops the card-count ratio and
    /// uses the Support discard coeff, which is 0 for cards that have a coeff list but no matching
    /// Reserve entry.
    /// </summary>
    private List<CardScore> StealCardCardScore(Player player, Card card, StealCard stealCard, List<Player> playersInRange)
    {
        List<CardScore> cardScores = new List<CardScore>();

        float globalAverageValue = 0f;
        float globalAverageNbCards = 0f;

        Dictionary<Player, List<Card>> allCards = GameplayLogic.GetAllPlayersCards(stealCard.CardZone, false, true);
        if (allCards.Values.Count > 0)
        {
            foreach (Player p in allCards.Keys)
            {
                globalAverageNbCards += (float) allCards[p].Count / allCards.Keys.Count;
                globalAverageValue += GetCardsValues(allCards[p]);
            }
            globalAverageValue /= allCards.Values.Count;
        }

        if (stealCard.To == Target.TargetPlayer)
        {
            foreach (Player targetPlayer in playersInRange)
            {
                List<Card> targetPlayerCards = GetPlayerDicValue(allCards, targetPlayer);
                foreach (Card stealableCard in targetPlayerCards)
                {
                    if (stealableCard.Zone != CardZone.Reserve)
                    {
                        if (cardScores.Exists(cs => cs.Card.Zone == CardZone.Hand && cs.TargetPlayer == targetPlayer))
                        {
                            continue;   // On ne compte qu'une seule fois le score d'une carte dans la main
                        }
                    }

                    float targetPlayerValues = GetCardsValues(targetPlayerCards);

                    // Si effet offensif
                    CardScore targetCardScore = new CardScore(card, targetPlayer, TacticType.Offensive, stealableCard);
                    cardScores.Add(targetCardScore);
                    float discardCoeff = GetDiscardCardCoeff(stealableCard, TacticType.Offensive);
                    float nbCardsValue = (float)targetPlayerCards.Count / globalAverageNbCards;
                    float targetValue = targetPlayerValues / globalAverageValue;
                    targetCardScore.Comment = $" ({card.DataCard.AICoeff}*{discardCoeff:0.##}*{nbCardsValue:0.##}*{targetValue:0.##})";
                    targetCardScore.AnonymousCard = stealableCard.Zone == CardZone.Hand;
                    targetCardScore.Score = discardCoeff * nbCardsValue * targetValue;

                    // Si effet support
                    CardScore targetSupportCardScore = new CardScore(card, targetPlayer, TacticType.Support, stealableCard);
                    cardScores.Add(targetSupportCardScore);
                    discardCoeff = GetDiscardCardCoeff(stealableCard, TacticType.Support);
                    targetSupportCardScore.Comment = $" ({card.DataCard.AICoeff}*{discardCoeff:0.##}*{targetValue:0.##})";
                    targetSupportCardScore.Score = discardCoeff * targetValue;
                }
            }
        }

        return cardScores;
    }

    /// <summary>
    /// Scores drawing for the AI itself as the product of two factors: whether it can play a Bang
    /// right now, and how much room is left under its hand limit.
    /// </summary>
    private List<CardScore> DrawCardCardScore(Player player, Card card, DrawCard drawCard, List<Player> playersInRange)
    {
        List<CardScore> cardScores = new List<CardScore>();

        bool canPlayBang = GameplayLogic.GameEngine.CanPlayCard(GameplayLogic.GameState, player.Index, DataManager.Instance.BangDataCard, CardContext.Game);
        List<Card> currentPlayerCards = GameplayLogic.GetPlayerCards(player.Index, CardZone.Hand, TypeCard.All);

        IMaximumCardsInHand maximumCardsInHand = player.GetAbility<IMaximumCardsInHand>();
        // The hand limit comes from an IMaximumCardsInHand ability when one is present, otherwise
        // from current Life.
        int maximumNumberCardsInHand = maximumCardsInHand != null ? maximumCardsInHand.Count : player.Life;

        // Si le player peut jouer Bang
        //         oui -> coeff 1
        //         non -> coeff de base
        float coeffDrawingCanNotPlayBANG = canPlayBang ? 1.0f : AI.BaseCoeffDrawCantPlayBang;
        
        //         distance avec vie max en main * coeff de prise de risque
        float coeffDrawingRiskDiscard = AI.BaseCoeffDrawRiskDiscard * (maximumNumberCardsInHand - ((currentPlayerCards.Count - 1)/drawCard.QuantityToChoose));
        // Example: Life 4, 5 cards in hand and QuantityToChoose 2 give (5-1)/2 = 2 by integer
        // division, so the risk factor is BaseCoeffDrawRiskDiscard × 2. A fuller hand shrinks the
        // factor and can make it negative.
        CardScore cardScore = new CardScore(card, player, TacticType.Support);
        cardScore.Comment = $" draw card ({coeffDrawingCanNotPlayBANG:0.##}*{coeffDrawingRiskDiscard:0.##})";
        cardScore.Score = coeffDrawingCanNotPlayBANG*coeffDrawingRiskDiscard;
        cardScores.Add(cardScore);

        return cardScores;
    }


    // suspicionsPercents
    // Forme :
    //      - Key : index player
    //      - Value : Dictionary
    //          - Key : role en liste
    //          - Value : pourcentage

    private bool InitSuspicionPercents(Player player, bool isCurrentPlayer, ref Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents, Dictionary<PlayerRole, float> countPerRole)
    {
        // Adds a player's entry only once and returns true when it does. Public roles and the AI
        // itself are certain. Other players get each role's share among the hidden players, so
        // hidden roles Outlaw, Outlaw, Renegade and Deputy give 0.5, 0.25 and 0.25.
        if (!suspicionsPercents.ContainsKey(player.Index))
        {
            suspicionsPercents.Add(player.Index, new Dictionary<PlayerRole, float>());

            if (player.IsRolePublic() || isCurrentPlayer)
            {
                suspicionsPercents[player.Index].Add(player.Role, 1f);
            }
            else
            {
                // Remplissage du dictionnaire en fonction de la quantité disponible dans le deck
                float totalCount = 0f;
                foreach (PlayerRole role in countPerRole.Keys)
                {
                    totalCount += countPerRole[role];
                }

                foreach (PlayerRole role in countPerRole.Keys)
                {
                    suspicionsPercents[player.Index].Add(role, countPerRole[role]/totalCount);
                }
            }

            return true;
        }

        return false;
    }

    // Le suspicion percent s'initialise avec les informations données par les roles des joueurs et les roles dans le deck (variable)
    // Les suspicions des joueurs s'ajustent en fonction des cartes péchées
    private Dictionary<int, Dictionary<PlayerRole, float>> ComputePlayersSuspicions(Player player)
    {
        // Replays the recorded plays in turn order and rewrites each hidden player's role estimate
        // from how readily each role would attack the target of every play.
        Dictionary<Player, List<PlayedCardIndexTurn>> lastPlayedCards = GameplayLogic.GameEngine.Computation.LastPlayedCards;

        // Génération d'une liste pour ordonner par Tour croissant
        List<Tuple<Player, PlayedCardIndexTurn>> allPlayedCards = new List<Tuple<Player, PlayedCardIndexTurn>>();

        Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents = new Dictionary<int, Dictionary<PlayerRole, float>>();

        // Pour déterminer les différences de pioche
        List<Player> players = GameplayLogic.GameEngine.Computation.Players;
        // countPerRole counts the roles actually held by hidden players other than the AI; these
        // counts set both the priors and the candidate roles below.
        List<Player> nonReadablePlayers = players.FindAll(p => !p.IsRolePublic());
        nonReadablePlayers.RemoveAll(p => p.Index == player.Index); // Retire le current player, il n'a pas besoin d'être évalué

        Dictionary<PlayerRole, float> countPerRole = new Dictionary<PlayerRole, float>();
        nonReadablePlayers.ForEach(p => { if (!countPerRole.ContainsKey(p.Role)) countPerRole.Add(p.Role, 1f); else countPerRole[p.Role]++;});

        // Récupération de toutes les cartes jouées
        foreach (Player p in lastPlayedCards.Keys)
        {
            allPlayedCards.AddRange(lastPlayedCards[p].ConvertAll(pc => new Tuple<Player, PlayedCardIndexTurn>(p, pc)));
        }

        // Plays without a target (TargetPlayerId -1) reveal nothing about attitude and are
        // dropped.
        allPlayedCards.RemoveAll(pc => pc.Item2.TargetPlayerId == -1); // Retire toutes les cartes non cibles (genre barillet, portée d'arme) du calcul

        allPlayedCards.Sort((pc1, pc2) =>
        {
            return pc1.Item2.Turn.CompareTo(pc2.Item2.Turn);
        });

        int progressionValue = 0;

        // Initialise la hasmap pour tous les joueurs, avec les proportions de cartes non visibles dans le jeu
        players.ForEach(p => InitSuspicionPercents(p, p.Index == player.Index, ref suspicionsPercents, countPerRole));

        // Modifie la hashmap en fonction des cartes jouées
        foreach (Tuple<Player, PlayedCardIndexTurn> playedCard in allPlayedCards)
        {
            int playerId = playedCard.Item1.Index;
            int targetPlayerId = playedCard.Item2.TargetPlayerId;

            DataCard dataCard = null;
            // A negative index denotes a play with no card in the pile, which is treated as a
            // Bang.
            if (playedCard.Item2.Index >= 0)
            {
                dataCard = GameplayLogic.GameEngine.Computation.DataCardsInPile[playedCard.Item2.Index];
            }
            else
            {
                dataCard = DataManager.Instance.BangDataCard;
            }

            // Progression accumulates over the replayed history. A copy is passed by ref so
            // BaseProgression is not added to the running total again on each card.
            progressionValue += dataCard.AIProgressionValue;

            int cardProgressionValue = progressionValue;
            float progressionPercent = ComputeProgressionPercent(ref cardProgressionValue);

            Player playedCardPlayer = players.Find(p => p.Index == playerId);
            Player targetPlayer = players.Find(p => p.Index == targetPlayerId);

            // Only hidden players other than the AI are updated; public roles and the AI's own
            // role stay certain.
            if (playedCardPlayer.IsRolePublic() == false && playerId != player.Index)
            {
                Log("     <b>" + playedCardPlayer.Name + "</b> played " + dataCard.name + " on " + targetPlayer.Name);
                
                // Matrix indexed by each role's integer value: rows are the player's candidate
                // roles, columns are the target's roles, and row LINE (5) holds column totals.
                // Curve values act as thresholds in PlayAI, so 1 - curve measures how readily a
                // role attacks that target role, weighted by how many hidden players hold the
                // role.
                float[,] roleCountTotal = new float[6,5];
                int LINE = 5;
                foreach (PlayerRole targetRole in suspicionsPercents[targetPlayer.Index].Keys)
                {
                    foreach (PlayerRole rolePlayer in countPerRole.Keys)
                    {
                        BangCurve bangCurve = AI.OffensiveCurves.Find(b => b.Role == rolePlayer);
                        float value = 1 - bangCurve.Curve[targetRole].Evaluate(progressionPercent);
                        value *= countPerRole[rolePlayer];
                        roleCountTotal[(int)rolePlayer, (int) targetRole] = value;

                        roleCountTotal[LINE, (int) targetRole] += value;
                    }
                }

                // Normalizes each column so its entries add up to 1 per target role. For a Sheriff
                // target, Outlaw ×2 with curve 0.9 gives 0.2 and Deputy ×1 with curve 0.1 gives
                // 0.9, normalized to 0.18 and 0.82.
                foreach (PlayerRole rolePlayer in countPerRole.Keys)
                {
                    foreach (PlayerRole targetRole in suspicionsPercents[targetPlayer.Index].Keys)
                    {
                        roleCountTotal[(int) rolePlayer, (int) targetRole] = roleCountTotal[(int) rolePlayer, (int) targetRole] / roleCountTotal[LINE, (int) targetRole];
                    }
                }

                // Each candidate role's new suspicion sums over the target's possible roles,
                // weighted by the suspicions on the target. With coeff 1 the latest play replaces
                // the previous estimate entirely.
                foreach (PlayerRole countPlayerRole in countPerRole.Keys)
                {
                    float score = 0f;
                    foreach (PlayerRole targetRole in suspicionsPercents[targetPlayer.Index].Keys)
                    {
                        score += suspicionsPercents[targetPlayerId][targetRole] * roleCountTotal[(int) countPlayerRole, (int) targetRole];
                    }

                    float coeff = 1f;
                    suspicionsPercents[playerId][countPlayerRole] = (1 - coeff) * suspicionsPercents[playerId][countPlayerRole] + coeff * score;
                    Log($"          {playedCardPlayer.Name} suspicion on {countPlayerRole} : {suspicionsPercents[playerId][countPlayerRole]*100:##.##}");
                }
                
            }
        }

        return suspicionsPercents;
    }

    private void Log(string log)
    {
        Debug.Log(log);
    }

    /// <summary>
    /// Estimates the AI role's win chance before and after taking quantityLifeLoss from every
    /// target except the AI, using copied players. It scores 1 when the chance rises and 0
    /// otherwise.
    /// </summary>
    public CardScore ComputeGameOverEvaluationWithLoseLife(Player player, Card card, List<Player> allPlayers, List<Player> targetPlayers, int quantityLifeLoss, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        Dictionary<PlayerRole, float> previousPlayerSuspicions = GameOverEvaluation(player, allPlayers, suspicionsPercents);
        List<Player> modifiedPlayers = allPlayers.ConvertAll(p => new Player(p));

        foreach (Player targetPlayer in targetPlayers)
        {
            if (targetPlayer.Index != player.Index) // Le joueur ne peut pas se taper lui même
            {
                modifiedPlayers.Find(p => p.Index == targetPlayer.Index).Life -= quantityLifeLoss;   
            }
        }

        Dictionary<PlayerRole, float> currentPlayerSuspicions = GameOverEvaluation(player, modifiedPlayers, suspicionsPercents);

        var targtetPlayerNames = string.Join(",", targetPlayers.ConvertAll(p => p.Name));
        Log($"{card.DataCard.name} - GameOver balance when -{quantityLifeLoss} PV on {targtetPlayerNames}");
        foreach (PlayerRole role in currentPlayerSuspicions.Keys)
        {
            Log($"{card.DataCard.name} - {role} : {previousPlayerSuspicions[role]*100f:0}% -> {currentPlayerSuspicions[role]*100f:0}%");
        }

        CardScore cardScore = new CardScore(card, player, TacticType.Offensive);
        if (currentPlayerSuspicions[player.Role] > previousPlayerSuspicions[player.Role])
        {
            cardScore.Comment = $" target lose life {targtetPlayerNames} : {previousPlayerSuspicions[player.Role]*100f:0}% -> {currentPlayerSuspicions[player.Role]*100f:0}%";
            cardScore.Score = 1f;
        }
        else
        {
            cardScore.Comment = $" target lose life too risky : {previousPlayerSuspicions[player.Role]*100f:0}% -> {currentPlayerSuspicions[player.Role]*100f:0}%";
            cardScore.Score = 0f;
        }

        return cardScore;
    }

    /// <summary>
    /// Expected win estimate per player: the sum, over that player's possible roles, of the role's
    /// probability times that role's win estimate, skipping NaN products.
    /// </summary>
    public Dictionary<int, float> GameOverEvaluationPerPlayer(Player player, List<Player> allPlayers, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        Dictionary<PlayerRole, float> previousPlayerSuspicions = Instance.GameOverEvaluation(player, allPlayers, suspicionsPercents);
        Dictionary<int, float> returnT = new Dictionary<int, float>();

        foreach (int playerId in suspicionsPercents.Keys)
        {
            float playerSuspicion = 0f;

            foreach (var role in suspicionsPercents[playerId].Keys)
            {
                float value = suspicionsPercents[playerId][role]*previousPlayerSuspicions[role];
                if (!float.IsNaN(value))
                {
                    playerSuspicion += value;
                }
            }

            returnT.Add(playerId, playerSuspicion);
        }

        return returnT;
    }

    /// <summary>
    /// Heuristic win estimate per role from life totals. Sheriff life is read directly. Deputy,
    /// Renegade and Outlaw life and max life start from the evaluating player's own values when
    /// that is their role, then add each player's life weighted by the suspicion of holding that
    /// role.
    /// </summary>
    public Dictionary<PlayerRole, float> GameOverEvaluation(Player player, List<Player> players, Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        Dictionary<PlayerRole, float> returnT = new Dictionary<PlayerRole, float>();

        // Quantité de vie restantes
        float sheriffLifeLevel = players.Find(p => p.Role == PlayerRole.Sheriff).Life;
        float deputyLifeLevel = player.Role == PlayerRole.DeputySheriff ? player.Life : 0;
        float renegadeLifeLevel = player.Role == PlayerRole.Renegade ? player.Life : 0;
        float outlawLifeLevel = player.Role == PlayerRole.Outlaw ? player.Life : 0;

        // Quantité de vie max
        float sheriffMaxLifeLevel = players.Find(p => p.Role == PlayerRole.Sheriff).MaxLife;
        float deputyMaxLife = player.Role == PlayerRole.DeputySheriff ? player.MaxLife : 0;
        float renegadeMaxLife = player.Role == PlayerRole.Renegade ? player.MaxLife : 0;
        float outlawMaxLife = player.Role == PlayerRole.Outlaw ? player.MaxLife : 0;

        foreach (var playerId in suspicionsPercents.Keys)
        {
            var p = players.Find(pa => pa.Index == playerId);

            if (suspicionsPercents[playerId].ContainsKey(PlayerRole.DeputySheriff))
            {
                deputyLifeLevel += suspicionsPercents[playerId][PlayerRole.DeputySheriff] * p.Life;
                deputyMaxLife += suspicionsPercents[playerId][PlayerRole.DeputySheriff] * p.MaxLife;
            }

            if (suspicionsPercents[playerId].ContainsKey(PlayerRole.Renegade))
            {
                renegadeLifeLevel += suspicionsPercents[playerId][PlayerRole.Renegade] * p.Life;
                renegadeMaxLife += suspicionsPercents[playerId][PlayerRole.Renegade] * p.MaxLife;
            }

            if (suspicionsPercents[playerId].ContainsKey(PlayerRole.Outlaw))
            {
                outlawLifeLevel += suspicionsPercents[playerId][PlayerRole.Outlaw] * p.Life;
                outlawMaxLife += suspicionsPercents[playerId][PlayerRole.Outlaw] * p.MaxLife;
            }
        }

        // Question pour Sheriff gagne:
        // Y a-t-il des outlaw et renegade
        // = -> Sheriff gagne si pv outlaw = 0, ou pv renegade = 0, (ou les deux a 0)
        // !=-> Sheriff gagne si tous les pv des deux camps = 0 (outlaw et renegade négociés avec les pv maximum et la triche, deputy sherif compté avec le sheriff)
        if (sheriffLifeLevel == 0)    // Cela signifie que ce sont le Renegade ou le Outlaw qui ont gagné
        {
            // With the Sheriff dead, the Renegade wins only when expected Outlaw and Deputy life
            // are both 0; otherwise the Outlaws win.
            returnT.Add(PlayerRole.Sheriff, 0f);
            if (outlawLifeLevel == 0 && deputyLifeLevel == 0) // Le renegade a gagné
            {
                returnT.Add(PlayerRole.Renegade, 1f);
                returnT.Add(PlayerRole.Outlaw, 0f);
            }
            else
            {
                returnT.Add(PlayerRole.Renegade, 0f);
                returnT.Add(PlayerRole.Outlaw, 1f);
            }
        }
        else
        {
            // With the Sheriff alive, each side's estimate is 1 minus the opposing life fraction;
            // a Sheriff at 3 of 5 gives the Outlaws 1 - 0.6 = 0.4.
            returnT.Add(PlayerRole.Sheriff, 1f - ComputeDivision((renegadeLifeLevel + outlawLifeLevel), (renegadeMaxLife + outlawMaxLife)));
            returnT.Add(PlayerRole.Renegade, 1f - ComputeDivision((sheriffLifeLevel + deputyLifeLevel + outlawLifeLevel), (sheriffMaxLifeLevel + deputyMaxLife + outlawMaxLife)));
            returnT.Add(PlayerRole.Outlaw, 1f - ComputeDivision(sheriffLifeLevel, sheriffMaxLifeLevel));
        }

        // The Deputy shares the Sheriff's outcome.
        returnT.Add(PlayerRole.DeputySheriff, returnT[PlayerRole.Sheriff]);

        return returnT;
    }

    /// <summary>
    /// Guards every ratio above; a zero divisor or a NaN input yields 0, which reads as the
    /// opposing side having no life left.
    /// </summary>
    private float ComputeDivision(float divided, float divisor)
    {
        if (divisor == 0f || float.IsNaN(divided) || float.IsNaN(divisor))
        {
            return 0f;
        }

        return divided / divisor;
    }
}
