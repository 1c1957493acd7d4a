/*
 * Rebuilds the whole Bang table state by replaying the game's event list, in order, into a fresh
 * BangComputation in which every physical card copy is an integer index into DataCardsInPile and
 * the draw pile, discard pile, hands, reserves and played cards are lists of those indices.
 * ComputeEvents reseeds UnityEngine.Random from the initialization event, so the deals and draws
 * during a replay follow from that seed and the order of events. It replays only when the event
 * count differs from the previous replay, unless forced. RefreshPlayers then derives each player's
 * flags (main, local, target, previous, jail) and range values from the replayed state and the
 * seat list. Each public query other than GetCardFromID and CanPlayCard calls ComputeEvents first
 * and then answers from Computation: card lists with availability rules, seat distances, the last
 * played or discarded cards, turn counts and role counts.
 */
using Assets.Code.Data;
using Assets.Code.Domain.Cards;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.Model.Cards.CardBehaviours;
using Assets.Code.Model.Characters;
using Assets.Code.Model.Characters.IBehaviours;
using RentaBex.Bang.Logic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using RentaBex.WelviNor.Plugin.Logic.Engine;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using Assets.Code.Logic.Engine;

namespace RentaBex.Bang.Logic.Engine
{
    public class BangGameEngine : IGameEngine
    {
        /// <summary>
        /// Replays gameState.Events from scratch when forced or when the event count changed since
        /// the last replay; otherwise it only refreshes player flags, and only when currentPlayerId
        /// has a value. Replay is keyed on the count alone, so a different list of the same length
        /// is not replayed. Player objects handed out before a replay belong to the discarded
        /// computation and are not updated afterwards.
        /// </summary>
        public void ComputeEvents(BangGameState gameState, int? currentPlayerId, bool forceComputing = false)
        {
            if (forceComputing || (gameState != null && gameState.Events != null && gameState.Events.Count != 0 && _prevCounGameState != gameState.Events.Count))
            {
                // Stored before replaying, so a later call with the same number of events skips
                // the replay and goes to the refresh branch below.
                _prevCounGameState = gameState.Events.Count;

                // A new computation each time means no state survives from the previous replay;
                // everything below is rebuilt from the events alone.
                Computation = new BangComputation();

                Computation.Init(gameState);

                // Works as a stack of plays still being resolved: each PlayCardEvent is pushed and
                // each end-of-card EndOfActionEvent pops the most recent one, so nested plays (a
                // card answered by another card) unwind in reverse order.
                List<PlayCardEvent> playedCards = new List<PlayCardEvent>();

                // Each event is cast to every known type up front; at most the matching variables
                // are non-null, and the if / else-if chain below picks the branch. The
                // initialization block is separate from that chain, so after it runs the common
                // player lookups at the end of the loop body still run for that event.
                foreach (IEvent eventGs in gameState.Events)
                {
                    GameInitializationEvent gameInitializationEvent = eventGs as GameInitializationEvent;
                    StartOfTurnEvent startOfTurnEvent = eventGs as StartOfTurnEvent;
                    DrawCardEvent drawCardEvent = eventGs as DrawCardEvent;
                    DrawCardSlotMachineEvent drawSMCardsEvent = eventGs as DrawCardSlotMachineEvent;
                    DrawCardFromDiscardEvent drawCardFromDiscardEvent = eventGs as DrawCardFromDiscardEvent;
                    StealCardEvent stealCardEvent = eventGs as StealCardEvent;
                    PutCardInReserveEvent putCardInReserveEvent = eventGs as PutCardInReserveEvent;
                    PlayCardEvent playCardEvent = eventGs as PlayCardEvent;
                    PlayerChangeLife playerChangeLife = eventGs as PlayerChangeLife;
                    DiscardCardsEvent discardCardsEvent = eventGs as DiscardCardsEvent;
                    DrawForAllEvent drawForAllEvent = eventGs as DrawForAllEvent;
                    GiveCardEvent giveCardEvent = eventGs as GiveCardEvent;
                    EndOfActionEvent endOfActionEvent = eventGs as EndOfActionEvent;
                    ITargetPlayerEvent targetPlayerEvent = eventGs as ITargetPlayerEvent;

                    if (gameInitializationEvent != null)
                    {
                        // Seeding here, before any draw is replayed, is what makes
                        // GetNextRandomCardsIndexInPile return the same indices on every replay of
                        // the same events.
                        UnityEngine.Random.InitState(gameInitializationEvent.RandomSeed);

                        int i = 0;
                        // Expands each DataCard into Quantity copies; the copy's position in
                        // DataCardsInPile becomes its card index, and the pile starts as the full
                        // index range 0..N-1. Example: a first card with Quantity 3 takes indices
                        // 0, 1 and 2, and the next card's BaseID is 3.
                        for (int j = 0; j < DataManager.Instance.DataCards.Count; j++)
                        {
                            DataCard card = DataManager.Instance.DataCards[j];
                            // BaseID is written onto the shared DataCard object and is the index
                            // of its first copy, because DataCardsInPile.Count is read before that
                            // card's copies are added.
                            card.BaseID = Computation.DataCardsInPile.Count;
                            for (int q = 0; q < card.Quantity; q++)
                            {
                                Computation.DataCardsInPile.Add(card);
                                Computation.CardsIndexInPile.Add(i);
                                i++;
                            }
                        }

                        if (gameInitializationEvent is DebugGameInitializationEvent debugGameInitializationEvent)
                        {
                            foreach (DataCard card in debugGameInitializationEvent.CardsToPick)
                            {
                                // Debug picks are removed from the pile at once and queued in
                                // CardsIndexInDebugPick; GetNextRandomCardsIndexInPile hands them
                                // out before any random draw.
                                int cardIndex = PickCardIndexInPile(Computation, card);
                                Computation.CardsIndexInDebugPick.Add(cardIndex);
                            }
                        }

                        List<DataCharacter> dataCharacterBank = new List<DataCharacter>(DataManager.Instance.DataCharacters);
                        // The role bank always holds Sheriff, Renegade and Outlaw, and grows with
                        // the player count: a 4th player adds an Outlaw, a 5th a Deputy, a 6th an
                        // Outlaw, a 7th a Deputy, and exactly 8 players add a second Renegade.
                        // Example: 5 players get Sheriff, Renegade, Outlaw, Outlaw and
                        // DeputySheriff, dealt at random below.
                        List<PlayerRole> playerRolesBank = new List<PlayerRole>()
                        {
                            PlayerRole.Sheriff,
                            PlayerRole.Renegade,
                            PlayerRole.Outlaw
                        };
                        if (gameInitializationEvent.PlayerParameters.Count >= 4)
                        {
                            playerRolesBank.Add(PlayerRole.Outlaw);
                        }
                        if (gameInitializationEvent.PlayerParameters.Count >= 5)
                        {
                            playerRolesBank.Add(PlayerRole.DeputySheriff);
                        }
                        if (gameInitializationEvent.PlayerParameters.Count >= 6)
                        {
                            playerRolesBank.Add(PlayerRole.Outlaw);
                        }
                        if (gameInitializationEvent.PlayerParameters.Count >= 7)
                        {
                            playerRolesBank.Add(PlayerRole.DeputySheriff);
                        }
                        if (gameInitializationEvent.PlayerParameters.Count == 8)
                        {
                            playerRolesBank.Add(PlayerRole.Renegade);
                        }

                        Computation.Players = new List<Player>();

                        // Key names asked for by the parameters; an empty name means the player
                        // gets a random character from the bank instead.
                        List<string> choosenCharactersNames = gameInitializationEvent.PlayerParameters.ConvertAll((pp) =>
                        {
                            return pp.DataCharacterKeyName;
                        });

                        // Collects the bank characters whose key name some parameter asked for, so
                        // they can be matched to their player below, while random picks come from
                        // what is left in dataCharacterBank.
                        List<DataCharacter> choosenCharacters = dataCharacterBank.FindAllAndRemove((c) =>
                        {
                            return choosenCharactersNames.Contains(c.KeyName);
                        });

                        int indexPlayer = 1;
                        // Player.Index is 1-based and follows the order of PlayerParameters, which
                        // is also the order used to read PlayerSeats; the seat list must hold at
                        // least as many entries as there are parameters.
                        foreach (PlayerParameter playerParameter in gameInitializationEvent.PlayerParameters)
                        {
                            Player newPlayer = new Player(0);

                            Computation.Players.Add(newPlayer);
                            // Every player gets an entry in the played, hand and reserve
                            // dictionaries here, so later code can index them by player without
                            // checking for a missing key.
                            Computation.LastPlayedCards.Add(newPlayer, new List<PlayedCardIndexTurn>());
                            Computation.PlayerCardsInHand.Add(newPlayer, new List<CardIndexTurn>());
                            Computation.PlayerCardsInReserve.Add(newPlayer, new List<CardIndexTurn>());
                            if (string.IsNullOrEmpty(playerParameter.DataCharacterKeyName))
                            {
                                newPlayer.DataCharacter = dataCharacterBank.FindRandomAndRemove();
                            }
                            else
                            {
                                newPlayer.DataCharacter = choosenCharacters.Find((dc) => { return dc.KeyName == playerParameter.DataCharacterKeyName; });
                            }

                            newPlayer.Name = gameState.PlayerSeats[indexPlayer - 1].Name;

                            newPlayer.Role = playerRolesBank.FindRandomAndRemove();
                            // The Sheriff gets one extra life point on both Life and MaxLife; a
                            // character with 4 life played as Sheriff starts at 5/5.
                            newPlayer.Life = newPlayer.DataCharacter.Life + (newPlayer.Role == PlayerRole.Sheriff ? 1 : 0);
                            newPlayer.MaxLife = newPlayer.DataCharacter.Life + (newPlayer.Role == PlayerRole.Sheriff ? 1 : 0);
                            newPlayer.Index = indexPlayer++;
                            // Scope, Distance and RangeAttack are placeholders; RefreshPlayers
                            // recomputes them from the player's reserve cards.
                            newPlayer.Scope = 0;
                            newPlayer.Distance = 0;
                            newPlayer.RangeAttack = 1;

                            if (currentPlayerId.HasValue)
                            {
                                newPlayer.IsCurrentPlayer = (newPlayer.Index == currentPlayerId);
                                // The previous player is the seat before the current one, wrapping
                                // from seat 1 to the last seat through Tools.Mod; for current
                                // player 3 of 5 this is Mod(1, 5) + 1 = 2.
                                newPlayer.IsPreviousPlayer = (newPlayer.Index == Tools.Mod(currentPlayerId.Value - 2, gameInitializationEvent.PlayerParameters.Count ) + 1);
                            }

                            if (playerParameter.IsAI())
                            {
                                // AI players take their character's name in place of the seat name
                                // read above.
                                newPlayer.Name = newPlayer.DataCharacter.Name;
                                newPlayer.IsBot = true;
                            }

                            // Debug parameters override the random setup: the fixed role unless
                            // random roles are on, the given name (optionally suffixed with the
                            // role), the given life, and the listed hand and reserve cards, each
                            // taken out of the draw pile by PickCardIndexInPile.
                            if (playerParameter is DebugPlayerParameter debugPlayerParameter)
                            {
                                if (!debugPlayerParameter.DebugModeParent.RandomRoles)
                                {
                                    newPlayer.Role = debugPlayerParameter.Role;
                                }
                                newPlayer.Name = debugPlayerParameter.Name;
                                if (debugPlayerParameter.DebugModeParent.NameWithRoles)
                                {
                                    newPlayer.Name = string.Format("{0}.{1}", newPlayer.Name, newPlayer.Role);
                                }
                                newPlayer.Life = debugPlayerParameter.Life;
                                // MaxLife is recomputed because the role may have changed from the
                                // random one used above.
                                newPlayer.MaxLife = newPlayer.DataCharacter.Life + (newPlayer.Role == PlayerRole.Sheriff ? 1 : 0);
                                if (debugPlayerParameter.Cards != null)
                                {
                                    foreach (var card in debugPlayerParameter.Cards)
                                    {
                                        int ind = PickCardIndexInPile(Computation, card);
                                        // Turn 0 stamps these hand cards with the position of the
                                        // first event.
                                        Computation.PlayerCardsInHand[newPlayer].Add(new CardIndexTurn(ind, 0));
                                    }
                                }
                                if (debugPlayerParameter.CardsInReserve != null)
                                {

                                    foreach (var card in debugPlayerParameter.CardsInReserve)
                                    {
                                        int ind = PickCardIndexInPile(Computation, card);
                                        // Turn -1 stamps reserve cards as older than every event,
                                        // so a pending card here counts as placed before any turn
                                        // end GetPlayerCards finds.
                                        Computation.PlayerCardsInReserve[newPlayer].Add(new CardIndexTurn(ind, -1));
                                    }
                                }
                            }
                        }
                    }

                    // "turn" is the event's position in the event list, not a game turn; every
                    // CardIndexTurn and PlayedCardIndexTurn stores this position so later code can
                    // compare it with positions of TurnEnded or EndOfAction events.
                    int turn = gameState.Events.IndexOf(eventGs);
                    Player player = GetPlayer(eventGs.PlayerLocalID);
                    // Null for events that do not name a target, so only branches for targeting
                    // events may use targetPlayer.
                    Player targetPlayer = GetPlayer(targetPlayerEvent?.TargetPlayerLocalID);

                    if (startOfTurnEvent != null)
                    {
                        // TurnIndex counts StartOfTurn events seen so far; GetCurrentTurn returns
                        // it.
                        Computation.TurnIndex++;
                        Computation.CurrentPlayer = GetPlayer(eventGs.PlayerLocalID);
                    }
                    else if (drawCardEvent != null)
                    {
                        // All Quantity indices are chosen first, without removing them from the
                        // real pile, and then each is removed below.
                        List<int> nextCardsRandomIndex = GetNextRandomCardsIndexInPile(Computation, drawCardEvent.Quantity);
                        for (int i = 0; i < drawCardEvent.Quantity; i++)
                        {
                            int nextCardRandomIndex = nextCardsRandomIndex[i];
                            // With no selection every drawn card goes to the hand; with a
                            // selection only the positions listed are kept. Every drawn card
                            // leaves the pile either way, so a draw of 3 with selection {0, 2}
                            // keeps the first and third cards.
                            if (drawCardEvent.SelectedCardsIndex == null || drawCardEvent.SelectedCardsIndex.Length == 0 || Array.Exists(drawCardEvent.SelectedCardsIndex, (v) => { return v == i; }))
                            {
                                Computation.PlayerCardsInHand[player].Add(new CardIndexTurn(nextCardRandomIndex, turn));
                            }
                            // When the pile is empty the discard pile becomes the new pile and the
                            // discard starts empty; this happens before the Remove calls, so an
                            // index drawn from the discard is taken out of the rebuilt pile.
                            if (Computation.CardsIndexInPile.Count == 0)
                            {
                                Computation.CardsIndexInPile = new List<int>(Computation.CardsIndexInDiscardPile);
                                Computation.CardsIndexInDiscardPile = new List<int>();
                            }
                            Computation.CardsIndexInPile.Remove(nextCardRandomIndex);
                            // Removing a value that is not in the list does nothing, so each drawn
                            // index is removed from whichever pile actually held it.
                            Computation.CardsIndexInDiscardPile.Remove(nextCardRandomIndex);

                        }
                    }
                    else if (drawSMCardsEvent != null)
                    {
                        // A slot-machine draw takes one card and moves it straight from the pile
                        // to the discard pile without entering any hand.
                        int nextCardRandomIndex = GetNextRandomCardsIndexInPile(Computation, 1).First();
                        if (Computation.CardsIndexInPile.Count == 0)
                        {
                            Computation.CardsIndexInPile = new List<int>(Computation.CardsIndexInDiscardPile);
                            Computation.CardsIndexInDiscardPile = new List<int>();
                        }
                        Computation.CardsIndexInPile.Remove(nextCardRandomIndex);
                        Computation.CardsIndexInDiscardPile.Add(nextCardRandomIndex);
                    }
                    else if (drawCardFromDiscardEvent != null)
                    {
                        // Takes the top of the discard pile, which is its last element; an empty
                        // discard pile makes the event do nothing.
                        if (Computation.CardsIndexInDiscardPile.Count != 0)
                        {
                            Computation.PlayerCardsInHand[player].Add(new CardIndexTurn(Computation.CardsIndexInDiscardPile.Last(), turn));
                            Computation.CardsIndexInDiscardPile.RemoveAt(Computation.CardsIndexInDiscardPile.Count - 1);
                        }
                    }
                    else if (drawForAllEvent != null)
                    {
                        // Only the main player's event draws the shared set, one card per living
                        // player, into LastDrawForAllCards; the other players' events in the same
                        // round pick from that set, so the main player's event must be replayed
                        // first.
                        if (drawForAllEvent.IsMainPlayer)
                        {
                            List<Player> alivePlayers = Computation.Players.FindAll((p) => { return !p.IsDead; });
                            Computation.LastDrawForAllCards = GetNextRandomCardsIndexInPile(Computation, alivePlayers.Count);
                        }
                        
                        // Each pick reads the slot named by SelectedCardIndex and then marks it
                        // -1, which GetRemainingDrawForAllCards uses to hide picked cards.
                        int cardIndexInPile = Computation.LastDrawForAllCards[drawForAllEvent.SelectedCardIndex];
                        Computation.PlayerCardsInHand[player].Add(new CardIndexTurn(cardIndexInPile, turn));
                        if (Computation.CardsIndexInPile.Count == 0)
                        {
                            Computation.CardsIndexInPile = new List<int>(Computation.CardsIndexInDiscardPile);
                            Computation.CardsIndexInDiscardPile = new List<int>();
                        }
                        Computation.CardsIndexInPile.Remove(cardIndexInPile);
                        Computation.CardsIndexInDiscardPile.Remove(cardIndexInPile);
                        Computation.LastDrawForAllCards[drawForAllEvent.SelectedCardIndex] = -1;
                    }
                    else if (stealCardEvent != null)
                    {
                        // Steals by position from the target's hand or, for any other zone,
                        // reserve; the card always lands at the end of the stealer's hand.
                        Dictionary<Player, List<CardIndexTurn>> cardToSteal = stealCardEvent.CardZone == CardZone.Hand ? Computation.PlayerCardsInHand : Computation.PlayerCardsInReserve;
                        int indexCardInPile = cardToSteal[targetPlayer][stealCardEvent.CardIndex].Index;
                        cardToSteal[targetPlayer].RemoveAt(stealCardEvent.CardIndex);
                        Computation.PlayerCardsInHand[player].Add(new CardIndexTurn(indexCardInPile, turn));
                    }
                    else if (putCardInReserveEvent != null)
                    {
                        // Uses the player who started the current turn, not the event's own
                        // player, as the owner of both the hand and the reserve.
                        int indexCardInPile = Computation.PlayerCardsInHand[Computation.CurrentPlayer][putCardInReserveEvent.CardIndex].Index;
                        Computation.PlayerCardsInHand[Computation.CurrentPlayer].RemoveAt(putCardInReserveEvent.CardIndex);
                        Computation.PlayerCardsInReserve[Computation.CurrentPlayer].Add(new CardIndexTurn(indexCardInPile, turn));
                    }
                    else if (playCardEvent != null)
                    {
                        playedCards.Add(playCardEvent);

                        int indexCardInPile = -1;
                        DataCard currentPlayedCard = null;
                        // -1 when the play is not aimed at a player.
                        int targetPlayerLocalId = (playCardEvent as PlayCardOnPlayerEvent)?.TargetPlayerLocalID ?? -1;
                        // CardIndex -1 plays the generic Bang card with no physical copy, so
                        // indexCardInPile stays -1 and nothing leaves any zone.
                        if (playCardEvent.CardIndex == -1)
                        {
                            currentPlayedCard = DataManager.Instance.BangDataCard;
                        }
                        else if (playCardEvent.RemoveCard)
                        {
                            // RemoveCard fills indexCardInPile with the removed copy's index; when
                            // RemoveCard is false and CardIndex is not -1, currentPlayedCard stays
                            // null and the play is only pushed on the stack, not recorded.
                            Card removedCard = RemoveCard(Computation, player, playCardEvent.FromCardZone, playCardEvent.CardContext, playCardEvent.CardIndex, ref indexCardInPile);
                            currentPlayedCard = removedCard.DataCard;
                        }
                        if (currentPlayedCard != null)
                        {
                            // LastPlayedCards keeps every recorded play per player with its event
                            // position, target and context; GetLastPlayedCard and CanPlayCard read
                            // it.
                            Computation.LastPlayedCards[player].Add(new PlayedCardIndexTurn(indexCardInPile, turn, targetPlayerLocalId, playCardEvent.CardContext));
                            Computation.ProgressionValue += currentPlayedCard.AIProgressionValue;
                        }
                    }
                    else if (endOfActionEvent != null)
                    {
                        if (endOfActionEvent.IsEndOfCard)
                        {
                            // Pops the most recent unresolved play, matching nested plays in
                            // reverse order.
                            var correspondingPlayCardEvent = playedCards.Last();
                            playedCards.Remove(correspondingPlayCardEvent);
                            if (correspondingPlayCardEvent == null)
                            {
                                Debug.LogWarning("ComputeEvents correspondingPlayCardEvent is NULL. Automatic Bug Report generated.");
                                BugReporterView.Instance?.CreateUserReport("ComputeEvents correspondingPlayCardEvent is NULL. Automatic Bug Report");
                            }
                            else if (correspondingPlayCardEvent.RemoveCard)
                            {
                                // The card that goes to the discard pile is the ending player's
                                // last recorded play, so a card only reaches the discard when its
                                // action ends, not when it is played.
                                PlayedCardIndexTurn lastPlayedCard = Computation.LastPlayedCards[player].Last();
                                Computation.CardsIndexInDiscardPile.Add(lastPlayedCard.Index);
                            }
                        }
                    }
                    else if (playerChangeLife != null)
                    {
                        // Quantity is signed, so damage and healing share this path; the result is
                        // capped at MaxLife but not bounded below here.
                        targetPlayer.Life += playerChangeLife.Quantity;
                        if (targetPlayer.Life > targetPlayer.MaxLife)
                        {
                            targetPlayer.Life = targetPlayer.MaxLife;
                        }
                    }
                    else if (discardCardsEvent != null)
                    {
                        // Each entry pairs a zone with a position; every removal shifts later
                        // positions in the same zone, so the event's indices are read against the
                        // list as it stands after the previous removals.
                        for (int i = 0; i < discardCardsEvent.CardsIndex.Length; i++)
                        {
                            int indexCardInPile = 0;
                            // The returned Card is not used; only indexCardInPile matters, and the
                            // context passed here affects only that discarded Card object.
                            RemoveCard(Computation, targetPlayer, discardCardsEvent.CardsZone[i], CardContext.OnCounterAttack, discardCardsEvent.CardsIndex[i], ref indexCardInPile);
                            Computation.CardsIndexInDiscardPile.Add(indexCardInPile);
                        }
                    }
                    else if (giveCardEvent != null)
                    {
                        // Moves a card by position from the event player's hand or reserve to the
                        // end of the target's hand or reserve; any zone other than Hand means
                        // reserve.
                        Dictionary<Player, List<CardIndexTurn>> cardFrom = giveCardEvent.CardZoneFrom == CardZone.Hand ? Computation.PlayerCardsInHand : Computation.PlayerCardsInReserve;
                        Dictionary<Player, List<CardIndexTurn>> cardTo = giveCardEvent.CardZoneTo == CardZone.Hand ? Computation.PlayerCardsInHand : Computation.PlayerCardsInReserve;

                        int indexCardInPile = cardFrom[player][giveCardEvent.CardIndexFrom].Index;
                        cardFrom[player].RemoveAt(giveCardEvent.CardIndexFrom);
                        cardTo[targetPlayer].Add(new CardIndexTurn(indexCardInPile, turn));
                    }
                }

                // The top of the stack is the play still being resolved; RefreshPlayers reads its
                // target.
                Computation.CurrentPlayedCardEvent = playedCards.Last();

                if (currentPlayerId.HasValue)
                {
                    RefreshPlayers(gameState, currentPlayerId.Value);
                }
            }
            else if(currentPlayerId.HasValue)
            {
                RefreshPlayers(gameState, currentPlayerId.Value);
            }
        }

        /// <summary>
        /// Sets each player's per-view flags and derived values after a replay; the reset at the
        /// start matters because the flags are set only for the matching player below.
        /// </summary>
        private void RefreshPlayers(BangGameState gameState, int currentPlayerId)
        {
            Player mainPlayer = null;
            Computation.Players.ForEach((p) =>
            {
                p.IsMainPlayer = false;
                p.IsLocalPlayer = false;
                p.IsInJail = false;
            });

            // MainPlayer
            TurnEndedEvent lastTurnEnded = gameState.Events.FindLast((e) => { return e is TurnEndedEvent; }) as TurnEndedEvent;
            // The main player is the one whose answer the last TurnEnded event waits for; a value
            // of -1 means none is awaited, and then the current player is the main player.
            if (lastTurnEnded != null && lastTurnEnded.NeedResponseFromPlayer != -1)
            {
                mainPlayer = Computation.Players.Find((p) => { return p.Index == lastTurnEnded.NeedResponseFromPlayer; });
            }
            else
            {
                mainPlayer = Computation.Players.Find((p) => { return p.Index == currentPlayerId; });
            }

            // TargetPlayer
            int indexTargetPlayer = -1;
            // The target starts as the player aimed at by the play still being resolved.
            if (Computation.CurrentPlayedCardEvent != null)
            {
                if (Computation.CurrentPlayedCardEvent is PlayCardOnPlayerEvent playCardOnPlayerEvent)
                {
                    indexTargetPlayer = playCardOnPlayerEvent.TargetPlayerLocalID;
                }
            }
            // A later TurnEnded that asks other players to respond overrides it with the first
            // player asked. List.IndexOf on a null CurrentPlayedCardEvent gives -1, so any found
            // TurnEnded wins then.
            if (lastTurnEnded?.NeedResponseOfOtherPlayers?.Length > 0 && gameState.Events.IndexOf(lastTurnEnded) > gameState.Events.IndexOf(Computation.CurrentPlayedCardEvent))
            {
                indexTargetPlayer = lastTurnEnded.NeedResponseOfOtherPlayers[0];
            }

            // As a last resort the target comes from the newest event when it names one.
            if (indexTargetPlayer == -1)
            {
                if (gameState.Events.Last() is ITargetPlayerEvent targetPlayerEvent)
                {
                    indexTargetPlayer = targetPlayerEvent.TargetPlayerLocalID;
                }
            }

            // Set after the reset above, so exactly one player is main when a match was found.
            mainPlayer.IsMainPlayer = true;

            // LocalPlayer
            StartOfTurnEvent lastStartOfTurn = GetLastLocalStartOfTurn(gameState, gameState.Events.Count);
            int indexLastStartOfTurn = gameState.Events.IndexOf(lastStartOfTurn);
            // The local start of turn before the latest one, found by searching only positions
            // below the latest one's index.
            StartOfTurnEvent lastStartOfTurnPrev = GetLastLocalStartOfTurn(gameState, indexLastStartOfTurn);
            List<IPlayerSeat> localPlayerSeats = gameState.PlayerSeats.FindAll((ps) => { return ps is LocalPlayerSeat; } );
            // With no human turn start yet, the first seat is used for both local and previous
            // local player.
            if (lastStartOfTurn == null)
            {
                lastStartOfTurn = new StartOfTurnEvent(gameState.PlayerSeats.First().LocalId);
                lastStartOfTurnPrev = lastStartOfTurn;
            }

            for (int i = 0; i < Computation.Players.Count; i++)
            {
                Player player = Computation.Players[i];
                player.CountCardsInHand = Computation.PlayerCardsInHand[player].Count;
                player.CountCardsInReserve = Computation.PlayerCardsInReserve[player].Count;
                player.IsCurrentPlayer = (player.Index == currentPlayerId);
                // Previous is relative to the main player here, not the current player; with main
                // player 4 of 5 it is seat Mod(2, 5) + 1 = 3.
                player.IsPreviousPlayer = (player.Index == Tools.Mod(mainPlayer.Index - 2, Computation.Players.Count) + 1);

                // With exactly one local seat that seat is the local player; with several local
                // seats the local player is the human whose turn started last.
                if (localPlayerSeats.Count == 1)
                {
                    player.IsLocalPlayer = (player.Index == localPlayerSeats[0].LocalId);
                }
                else if (lastStartOfTurn != null)
                {
                    player.IsLocalPlayer = (player.Index == lastStartOfTurn.PlayerLocalID);
                }
                if (lastStartOfTurnPrev != null)
                {
                    player.IsPreviousLocalPlayer = (player.Index == lastStartOfTurnPrev.PlayerLocalID);
                }

                player.IsTargetPlayer = (player.Index == indexTargetPlayer);

                // Builds Card objects for the reserve so their behaviours can be read; the first
                // weapon found is the one that sets the attack range.
                List<Card> cardsInReserve = Computation.PlayerCardsInReserve[player].ConvertAll((cardIndexTurn) => { return new Card(Computation.DataCardsInPile[cardIndexTurn.Index], CardZone.Reserve, CardContext.None, 0, cardIndexTurn.Index, player.Index, true); });
                Card weaponCard = cardsInReserve.Find((c) => { return c.DataCard.Is<IsWeapon>(); });

                List<ExtendScope> extendScopes = cardsInReserve.ConvertAll((c) => { return c.GetBehaviourOfType<ExtendScope>(); }).RemoveNull();
                List<ExtendDistance> extendDistances = cardsInReserve.ConvertAll((c) => { return c.GetBehaviourOfType<ExtendDistance>(); }).RemoveNull();

                // Range values are reset and then summed from every ExtendScope and ExtendDistance
                // behaviour in the reserve, so two scope cards of 1 give Scope 2.
                player.Scope = 0;
                player.Distance = 0;
                player.RangeAttack = 0;

                extendScopes?.ForEach((ed) =>
                {
                    player.Scope += ed.Scope;
                });
                extendDistances?.ForEach((ed) =>
                {
                    player.Distance += ed.Distance;
                });
                if (weaponCard != null)
                {
                    player.RangeAttack = weaponCard.GetBehaviourOfType<IsWeapon>().RangeAttack;
                    player.DataCardWeapon = weaponCard.DataCard;
                }
                else
                {
                    // Without a weapon in the reserve the player has range 1 and shows the GunToy
                    // card as weapon.
                    player.RangeAttack = 1;
                    player.DataCardWeapon = DataManager.Instance.GunToyDataCard;
                }

                // A player is in jail while any reserve card carries a GoToJail action.
                player.IsInJail = cardsInReserve.Exists((c) => { return c.DataCard.GetCardActionOfType<GoToJail>() != null; });

                // GameOnline
                DistantPlayerSeat distantPlayerSeat = gameState.PlayerSeats.Find((ps) => { return ps.LocalId == player.Index; }) as DistantPlayerSeat;
                // A distant seat means the player is driven remotely and its online flag is
                // copied; otherwise bots and humans on this device are told apart by IsBot.
                if (distantPlayerSeat != null)
                {
                    player.IsOnline = distantPlayerSeat.Online;
                    player.PlayerType = PlayerType.RemotelyControlled;
                }
                else if (player.IsBot)
                {
                    player.PlayerType = PlayerType.BotLocal;
                }
                else
                {
                    player.PlayerType = PlayerType.Local;
                }
            }
        }

        /// <summary>
        /// Returns the newest StartOfTurnEvent at a position below maxIndex whose player exists and
        /// is not a bot, or null. Passing the event count searches the whole list.
        /// </summary>
        StartOfTurnEvent GetLastLocalStartOfTurn(BangGameState gameState, int maxIndex)
        {
            return gameState.Events.FindLast((e) =>
            {
                StartOfTurnEvent startOfTurn = e as StartOfTurnEvent;
                if (startOfTurn != null)
                {
                    Player player = Computation.Players.Find((p) => { return p.Index == startOfTurn.PlayerLocalID; });
                    if (player != null && !player.IsBot && gameState.Events.IndexOf(e) < maxIndex)
                    {
                        return true;
                    }
                }
                return false;
            }) as StartOfTurnEvent;
        }

        /// <summary>
        /// Seat distance counts living players only, taking the shorter way round the table, then
        /// optionally adds the target's Distance and abilities and subtracts the attacker's Scope,
        /// abilities and weapon range.
        /// </summary>
        private int GetPlayerDistance(Player targetPlayer, Player currentPlayer, bool withScopeAndDistance, bool withRangeAttack)
        {
            // Walks from seat indexA around the ring, counting every living seat it passes,
            // starting seat included, until it reaches indexB. It assumes Players is ordered so
            // that list position equals Index - 1.
            Func<int, int, int, int> getDistance = (int indexA, int indexB, int max) =>
            {
                int distBetween = 0;
                bool compting = true;
                for (int i = 0; i < max && compting; i++)
                {
                    int index = (indexA - 1 + i) % max;
                    Player playerNear = Computation.Players[index];
                    if (playerNear.Index == indexB)
                    {
                        compting = false;
                    }
                    else
                    {
                        if (!playerNear.IsDead)
                        {
                            distBetween++;
                        }
                    }
                }
                return distBetween;
            };

            // Example with 5 living players, from 1 to 4: forward it counts seats 1, 2 and 3 for
            // 3, backward from 4 it counts 4 and 5 for 2, so the distance is 2. Dead seats add
            // nothing, which shortens distances.
            int distInBetweenAB = getDistance(currentPlayer.Index, targetPlayer.Index, Computation.Players.Count);
            int distInBetweenBA = getDistance(targetPlayer.Index, currentPlayer.Index, Computation.Players.Count);

            int distanceBetween = Math.Min(distInBetweenAB, distInBetweenBA);

            if (withScopeAndDistance)
            {
                // The target's Distance pushes it further away and the attacker's Scope pulls it
                // closer; character abilities add to each on top of the cards.
                distanceBetween += targetPlayer.Distance;
                distanceBetween -= currentPlayer.Scope;
                if (targetPlayer.GetAbility<IExtendDistance>() != null)
                {
                    distanceBetween += targetPlayer.GetAbility<IExtendDistance>().ExtraDistance;
                }
                if (currentPlayer.GetAbility<IExtendScope>() != null)
                {
                    distanceBetween -= currentPlayer.GetAbility<IExtendScope>().ExtraScope;
                }
            }
            if (withRangeAttack)
            {
                // Subtracting the weapon range makes the result relative to what the attacker can
                // reach.
                distanceBetween -= currentPlayer.RangeAttack;
            }

            return distanceBetween;
        }

        /// <summary>
        /// Takes the card at a position out of the player's hand or, for any other zone, reserve,
        /// reports its copy index through indexCardInPile, and returns a Card for that copy.
        /// </summary>
        private Card RemoveCard(BangComputation computation, Player targetPlayer, CardZone cardZone, CardContext cardContext, int cardIndex, ref int indexCardInPile)
        {
            Dictionary<Player, List<CardIndexTurn>> cardsInZone = cardZone == CardZone.Hand ? computation.PlayerCardsInHand : computation.PlayerCardsInReserve;
            // Logs the player, zone and position when the position is past the end of that zone's
            // list.
            if (cardIndex > cardsInZone[targetPlayer].Count - 1)
            {
                Debug.LogError(string.Format("TargetPlayer : {0} - CardZone {1} - cardIndex {2}", targetPlayer, cardZone, cardIndex));
            }
            indexCardInPile = cardsInZone[targetPlayer][cardIndex].Index;
            cardsInZone[targetPlayer].RemoveAt(cardIndex);
            return new Card(computation.DataCardsInPile[indexCardInPile], cardZone, cardContext, cardIndex, indexCardInPile, targetPlayer.Index, true);
        }

        /// <summary>
        /// Finds the first copy of dataCard whose index is still in the draw pile, takes it out of
        /// the pile and returns it, or -1 when no copy is left. Example: with copies at 3, 4 and 5
        /// and 3 already gone, it returns 4.
        /// </summary>
        private int PickCardIndexInPile(BangComputation computation, DataCard dataCard)
        {
            /* Search index of dataCard in DataCardsInPile that is still in CardsIndexInPile */
            bool canPick = true;
            int index = -1;
            while (canPick)
            {
                // FindIndex starts just after the last match, so each loop pass moves to the next
                // copy of the same card.
                index = computation.DataCardsInPile.FindIndex(index + 1, (dc) => { return dc == dataCard; });
                if (index == -1 || computation.CardsIndexInPile.Contains(index))
                {
                    canPick = false;
                }
            }
            // Removing -1 does nothing, because the pile holds only valid indices.
            computation.CardsIndexInPile.Remove(index);
            return index;
        }

        /// <summary>
        /// Chooses quantity card indices without removing them from the computation's piles;
        /// callers remove them. Picks are without repeats within one call because they come from a
        /// private copy.
        /// </summary>
        private List<int> GetNextRandomCardsIndexInPile(BangComputation computation, int quantity)
        {
            List<int> returnedCardsIndex = new List<int>();
            List<int> memRandomCardsIndexInPile = new List<int>(computation.CardsIndexInPile);
            for (int i = 0; i < quantity; i++)
            {
                // When the copy runs out, the discard pile is added to it, matching the reshuffle
                // that ComputeEvents performs.
                if (memRandomCardsIndexInPile.Count == 0)
                {
                    memRandomCardsIndexInPile.AddRange(computation.CardsIndexInDiscardPile);
                }
                int randomIndex = -1;
                // Queued debug picks take priority and are consumed from the computation itself,
                // so they are used only once per replay.
                if (computation.CardsIndexInDebugPick.Count > 0)
                {
                    randomIndex = computation.CardsIndexInDebugPick[0];
                    computation.CardsIndexInDebugPick.RemoveAt(0);
                    returnedCardsIndex.Add(randomIndex);
                    memRandomCardsIndexInPile.Remove(randomIndex);
                }
                else
                {
                    // Each random pick advances UnityEngine.Random, which is why ComputeEvents
                    // reseeds before replaying.
                    randomIndex = UnityEngine.Random.Range(0, memRandomCardsIndexInPile.Count);
                    returnedCardsIndex.Add(memRandomCardsIndexInPile[randomIndex]);
                    memRandomCardsIndexInPile.RemoveAt(randomIndex);
                }
            }

            return returnedCardsIndex;
        }

        /// <summary>
        /// Looks up by Player.Index, the 1-based seat number, not by list position; returns null
        /// for no value or no match.
        /// </summary>
        private Player GetPlayer(int? playerIndex)
        {
            if (!playerIndex.HasValue)
            {
                return null;
            }

            return Computation.Players?.Find((p) => { return p.Index == playerIndex; });
        }

        /// <summary>
        /// Returns a new list, but the Player objects in it are the computation's own.
        /// </summary>
        public List<Player> GetPlayers(BangGameState gameState, int? currentPlayerId = null)
        {
            ComputeEvents(gameState, currentPlayerId);

            return new List<Player>(Computation.Players);
        }

        public int GetPlayerDistance(BangGameState gameState, int currentPlayerId, int targetPlayerId, bool withScopeAndDistance = true, bool withRangeAttack = false)
        {
            ComputeEvents(gameState, currentPlayerId);

            Player currentPlayer = GetPlayer(currentPlayerId);
            Player targetPlayer = GetPlayer(targetPlayerId);

            return GetPlayerDistance(targetPlayer, currentPlayer, withScopeAndDistance, withRangeAttack);
        }

        /// <summary>
        /// Lists every living player except the current one with its distance; the current player
        /// must exist.
        /// </summary>
        public List<Tuple<Player, int>> GetAllPlayersDistances(BangGameState gameState, int currentPlayerId, bool withScopeAndDistance, bool withRangeAttack)
        {
            ComputeEvents(gameState, currentPlayerId);

            Player currentPlayer = GetPlayer(currentPlayerId);
            List<Tuple<Player, int>> returnedPlayers = new List<Tuple<Player, int>>();

            foreach (Player player in Computation.Players)
            {
                if (player.Index != currentPlayer.Index && !player.IsDead)
                {
                    returnedPlayers.Add(new Tuple<Player, int>(player, GetPlayerDistance(player, currentPlayer, withScopeAndDistance, withRangeAttack)));
                }
            }

            return returnedPlayers;
        }

        /// <summary>
        /// Returns the target's most recent recorded play if it is still unresolved, or null. depth
        /// starts at 1 for that play, rises with every later play and falls with every later end of
        /// card; non-zero means it has not ended. Example: played at 10, another play at 12 (2),
        /// end at 13 (1) gives the card; a single end at 11 (0) gives null.
        /// </summary>
        public Card GetLastPlayedCard(BangGameState gameState, int currentPlayerId, int targetPlayerId)
        {
            ComputeEvents(gameState, currentPlayerId);

            if (targetPlayerId == -1)
            {
                return null;
            }
            Player targetPlayer = GetPlayer(targetPlayerId);
            Card lastPlayedCard = null;
            if (Computation.LastPlayedCards[targetPlayer].Count > 0)
            {
                PlayedCardIndexTurn cardPreviouslyPlayed = Computation.LastPlayedCards[targetPlayer].Last();
                int depth = 1;
                for (int i = cardPreviouslyPlayed.Turn + 1; i < gameState.Events.Count; i++)
                {
                    PlayCardEvent playCardEvent = gameState.Events[i] as PlayCardEvent;
                    EndOfActionEvent endOfActionEvent = gameState.Events[i] as EndOfActionEvent;
                    if (playCardEvent != null)
                    {
                        depth++;
                    }
                    if (endOfActionEvent != null && endOfActionEvent.IsEndOfCard)
                    {
                        depth--;
                    }
                }
                if (depth != 0)
                {
                    // Index -1 is the generic Bang with no physical copy, returned in OnHit
                    // context.
                    if (cardPreviouslyPlayed.Index == -1)
                    {
                        lastPlayedCard = new Card(DataManager.Instance.BangDataCard, CardZone.None, CardContext.OnHit, -1, -1, targetPlayer.Index, true);
                    }
                    else
                    {
                        lastPlayedCard = CreateCard(cardPreviouslyPlayed, CardZone.None, -1, targetPlayerId, true);
                        // A card-modifying ability may present the played card as another card.
                        lastPlayedCard = targetPlayer.GetAbility<ICardModifier>()?.GetCard(lastPlayedCard, cardPreviouslyPlayed.CardContext) ?? lastPlayedCard;
                    }
                }
            }
            return lastPlayedCard;
        }

        /// <summary>
        /// Builds a Card from the current computation without replaying, so it reflects the last
        /// ComputeEvents call.
        /// </summary>
        public Card GetCardFromID(int cardId, int playerIndex, int cardIndex, CardZone cardZone)
        {
            if (Computation.DataCardsInPile.Count < cardId)
            {
                string listCards = Computation.DataCardsInPile != null ? ": " + string.Join(", ", Computation.DataCardsInPile.ConvertAll((DataCard c) => { return c.name; }).ToArray()) : string.Empty;
                Debug.LogWarning(string.Format("BangGameEngine.GetCardFromID - {0} not in DataCardsInPile. Count Cards in pile : {1} Cards in pile : {2}", cardId, Computation.DataCardsInPile.Count, listCards));
            }
            return new Card(Computation.DataCardsInPile[cardId], cardZone, CardContext.None, cardIndex, cardId, playerIndex, true);
        }

        private Card CreateCard(PlayedCardIndexTurn playedCardIndexTurn, CardZone cardZone, int cardIndex, int playerIndex, bool isAvailable = false)
        {
            return new Card(Computation.DataCardsInPile[playedCardIndexTurn.Index], cardZone, playedCardIndexTurn.CardContext, cardIndex, playedCardIndexTurn.Index, playerIndex, isAvailable);
        }

        /// <summary>
        /// Returns the card most recently added to the target's hand or reserve, marked not
        /// available; the zone must hold at least one card because Last() throws on an empty list.
        /// </summary>
        public Card GetLastCardInCardZone(BangGameState gameState, int currentPlayerId, int targetPlayerId, int mainPlayerId, CardZone cardZone)
        {
            ComputeEvents(gameState, currentPlayerId);

            if (targetPlayerId == -1)
            {
                return null;
            }

            Player targetPlayer = GetPlayer(targetPlayerId);
            List<CardIndexTurn> cardsInCardZone = (cardZone == CardZone.Hand ? Computation.PlayerCardsInHand[targetPlayer] : Computation.PlayerCardsInReserve[targetPlayer]);
            var cit = cardsInCardZone.Last();
            return new Card(Computation.DataCardsInPile[cit.Index], cardZone, CardContext.None, cardsInCardZone.Count - 1, cit.Index, targetPlayerId, false);
        }

        /// <summary>
        /// Returns up to count cards from the top of the discard pile, oldest first; each Card's
        /// index is its position in the discard pile.
        /// </summary>
        public List<Card> GetLastDiscardedCards(BangGameState gameState, int currentPlayerId, int count)
        {
            ComputeEvents(gameState, currentPlayerId);

            List<Card> lastDiscardedCards = new List<Card>();

            int iterationsCount = Math.Min(count, Computation.CardsIndexInDiscardPile.Count);
            for (int i = 0; i < iterationsCount; i++)
            {
                int index = Computation.CardsIndexInDiscardPile.Count - iterationsCount + i;
                int indexInDataCardsInPile = Computation.CardsIndexInDiscardPile[index];
                lastDiscardedCards.Add(new Card(Computation.DataCardsInPile[indexInDataCardsInPile], CardZone.None, CardContext.OnCounterAttack, index, indexInDataCardsInPile, -1, true));
            }

            return lastDiscardedCards;
        }

        /// <summary>
        /// Lists the target's reserve and hand cards and decides each card's availability through a
        /// chain of rules; later rules override earlier ones, so their order matters.
        /// </summary>
        public List<Card> GetPlayerCards(BangGameState gameState, int currentPlayerId, int targetPlayerId, int mainPlayerId, CardZone cardZone, Assets.Code.Model.Cards.TypeCard typeCard = Assets.Code.Model.Cards.TypeCard.All, CardContext cardContext = CardContext.None, bool computeEvents = true)
        {
            if (computeEvents)
            {
                ComputeEvents(gameState, currentPlayerId);
            }

            List<Card> cardsAvailable = new List<Card>();

            int countCardsInHand = 0;
            int countCardsInReserve = 0;
            bool isCurrentPlayer = (targetPlayerId == currentPlayerId);
            bool isMainPlayer = (targetPlayerId == mainPlayerId);

            // GetPlayers runs ComputeEvents even when computeEvents is false; with an unchanged
            // event count that only refreshes player flags.
            List<Player> players = GetPlayers(gameState, currentPlayerId);

            // Last EndTurn
            int indexLastTurnEnded = gameState.Events.FindLastIndex((e) =>
            {
                return (e.PlayerLocalID == targetPlayerId && e is TurnEndedEvent && ((TurnEndedEvent)e).NeedResponseFromPlayer == -1);
            });

            Player targetPlayer = GetPlayer(targetPlayerId);

            if ((cardZone & CardZone.Reserve) == CardZone.Reserve)
            {
                // GetCardInReserve
                cardsAvailable.AddRange(Computation.PlayerCardsInReserve[targetPlayer].ConvertAll((cardIndexTurn) =>
                {
                    DataCard dataCard = Computation.DataCardsInPile[cardIndexTurn.Index];
                    // Pending reserve cards are available only if they were placed before that
                    // turn end; other reserve cards are always available.
                    return new Card(
                        dataCard,
                        Assets.Code.Domain.Cards.CardZone.Reserve,
                        cardContext,
                        countCardsInReserve++,
                        cardIndexTurn.Index,
                        targetPlayerId,
                        (Computation.DataCardsInPile[cardIndexTurn.Index].TypeCard != TypeCard.Pending || cardIndexTurn.Turn < indexLastTurnEnded));
                }));
            }

            if ((cardZone & CardZone.Hand) == CardZone.Hand)
            {
                // GetCardInHand
                cardsAvailable.AddRange(Computation.PlayerCardsInHand[targetPlayer].ConvertAll((cardIndexTurn) =>
                {
                    DataCard dataCard = Computation.DataCardsInPile[cardIndexTurn.Index];
                    return new Card(dataCard, CardZone.Hand, cardContext, countCardsInHand++, cardIndexTurn.Index, targetPlayerId, true);
                }));
            }

            // Keeps a card only if all of its type bits lie within typeCard, so TypeCard.All keeps
            // every card.
            cardsAvailable.RemoveAll(c => { return (typeCard & c.DataCard.TypeCard) != c.DataCard.TypeCard; });

            // Modify Cards
            for (int i = 0; i < cardsAvailable.Count; i++)
            {
                Card card = cardsAvailable[i];
                // Hand cards of players other than the local one are shown face down.
                card.ShowBack = (!targetPlayer.IsLocalPlayer && card.Zone == CardZone.Hand);
                if (card.IsAvailable && isCurrentPlayer && isMainPlayer)
                {
                    // For the current main player, CounterAttack cards are disabled when they are
                    // immediate cards in the hand or lie in the reserve.
                    if (card.Is<CounterAttack>() && ((card.Zone == CardZone.Hand && card.DataCard.TypeCard == TypeCard.Immediate) || card.Zone == CardZone.Reserve))
                    {
                        card.IsAvailable = false;
                    }
                }

                // Computed before the main-player rule below, so it still reflects the
                // availability decided so far; it reads as immediate-in-hand or
                // available-in-reserve.
                bool isCardImmediateOrEquipment = (card.DataCard.TypeCard == TypeCard.Immediate && card.Zone == CardZone.Hand || card.Zone == CardZone.Reserve && card.IsAvailable);

                if (!isMainPlayer)
                {
                    card.IsAvailable = false;
                }
                // A non-immediate hand card is disabled when the same card is already in the
                // reserve, except cards put on a player and weapons.
                if (card.DataCard.TypeCard != TypeCard.Immediate && card.Zone == CardZone.Hand && !card.DataCard.Is<PutCardOnPlayer>() && !card.DataCard.Is<IsWeapon>() && cardsAvailable.Exists((c) => { return c.DataCard == card.DataCard && c.Zone == CardZone.Reserve; }))
                {
                    card.IsAvailable = false; // Cards already in reserve
                }
                // CountCardsInHand comes from RefreshPlayers.
                if (card.DataCard.Is<OnlyPlayerWithCard>() && targetPlayer.CountCardsInHand == 1)
                {
                    card.IsAvailable = false;
                }
                if (card.DataCard.Is<OnlyMissingLife>() && isCardImmediateOrEquipment && targetPlayer.Life == targetPlayer.MaxLife)
                {
                    card.IsAvailable = false;
                }

                card = targetPlayer.GetAbility<ICardModifier>()?.GetCard(card, cardContext) ?? card;

                if (targetPlayer.IsCurrentPlayer)
                {
                    // On the current player's turn, some context matches force a card back to
                    // available over the rules above: CounterAttack on a hit, BeforeDeath on a hit
                    // when dead, and BeforeCounterAttack on a counterattack or a dynamite hit.
                    if (cardContext == CardContext.OnHit && card.Is<CounterAttack>() ||
                        (cardContext == CardContext.OnHit && card.Is<BeforeDeath>() && targetPlayer.IsDead) ||
                        (cardContext == CardContext.OnCounterAttack || cardContext == CardContext.OnHitWithDynamite) && card.Is<BeforeCounterAttack>())
                    {
                        card.IsAvailable = true;
                    }
                }

                if (card.DataCard.Is<PutCardOnTable>())
                {
                    int countAlivePlayers = players.FindAll((p) => { return !p.IsDead; }).Count;
                    // With no OnlyAlivePlayersQuantity behaviour the value is null and the
                    // comparison is false, so the card stays as it was.
                    int? maxPlayersQuantity = card.DataCard.GetBehaviourOfType<OnlyAlivePlayersQuantity>()?.Quantity;
                    // Example: with a quantity of 3 the card is disabled once 3 or fewer players
                    // are alive.
                    if (countAlivePlayers <= maxPlayersQuantity)
                    {
                        card.IsAvailable = false;
                    }
                }

                if (isCurrentPlayer && isMainPlayer && card.Is<OnlyOnceInTurn>())
                {
                    card.IsAvailable = CanPlayCard(gameState, currentPlayerId, card.DataCard, cardContext);
                }

                // A card-modifying ability has the last word on availability, except for the rule
                // that follows.
                card.IsAvailable = targetPlayer.GetAbility<ICardModifier>()?.GetCardAvailability(card, cardContext) ?? card.IsAvailable;

                // Cards of anyone but the current player are never available.
                if (!targetPlayer.IsCurrentPlayer)
                {
                    card.IsAvailable = false;
                }
            }

            return cardsAvailable;
        }

        /// <summary>
        /// Limits only OnlyOnceInTurn cards: it scans the current player's plays after the last
        /// completed turn end and reports false if one of them, after any card-modifying ability,
        /// is the same DataCard. Any reserve card with UnlimitedBangs lifts the limit. It reads
        /// Computation without replaying.
        /// </summary>
        public bool CanPlayCard(BangGameState gameState, int currentPlayerId, DataCard dataCard, CardContext cardContext)
        {
            bool hasAvailable = true;

            if (dataCard.Is<OnlyOnceInTurn>())
            {
                Player currentPlayer = GetPlayer(currentPlayerId);
                int indexLastTurnEnded = gameState.Events.FindLastIndex((e) =>
                {
                    return (e.PlayerLocalID == currentPlayerId && e is TurnEndedEvent && ((TurnEndedEvent)e).NeedResponseFromPlayer == -1);
                });
                bool hasAlreadyPlayed = false;
                foreach (PlayedCardIndexTurn playedCardIndexTurn in Computation.LastPlayedCards[currentPlayer])
                {
                    // Plays with index -1, the generic Bang, are skipped, and once a match is
                    // found later plays are not checked.
                    if (playedCardIndexTurn.Turn > indexLastTurnEnded && !hasAlreadyPlayed && playedCardIndexTurn.Index > -1)
                    {
                        Card cardAlreadyPlayed = new Card(Computation.DataCardsInPile[playedCardIndexTurn.Index], CardZone.None, cardContext, 0, playedCardIndexTurn.Index, currentPlayer.Index, false);
                        cardAlreadyPlayed = currentPlayer.GetAbility<ICardModifier>()?.GetCard(cardAlreadyPlayed, cardContext) ?? cardAlreadyPlayed;
                        hasAlreadyPlayed = (cardAlreadyPlayed.DataCard == dataCard);
                    }
                }
                bool hasUnlimitedCards = Computation.PlayerCardsInReserve[currentPlayer].Exists((cit) => { return Computation.DataCardsInPile[cit.Index].Is<UnlimitedBangs>(); });
                hasAvailable = !hasAlreadyPlayed || hasUnlimitedCards;
            }

            return hasAvailable;
        }

        /// <summary>
        /// Collects cards for every player, leaving out the current player unless keepCurrentPlayer
        /// and players with no cards unless keepEmpty.
        /// </summary>
        public Dictionary<Player, List<Card>> GetAllPlayersCards(BangGameState gameState, int currentPlayerId, int mainPlayerId, CardZone cardZone, bool keepCurrentPlayer, bool keepEmpty)
        {
            ComputeEvents(gameState, currentPlayerId);

            Dictionary<Player, List<Card>> playersCards = new Dictionary<Player, List<Card>>();
            foreach (Player player in Computation.Players)
            {
                if (!player.IsCurrentPlayer || keepCurrentPlayer)
                {
                    // computeEvents false skips a second replay check inside, since one was just
                    // done above.
                    var cards = GetPlayerCards(gameState, currentPlayerId, player.Index, mainPlayerId, cardZone, TypeCard.All, CardContext.None, false);
                    if (cards.Count > 0 || keepEmpty)
                    {
                        playersCards.Add(player, cards);
                    }
                }
            }
            return playersCards;
        }

        /// <summary>
        /// Forces a replay so the random state is exactly where it stands after the last event,
        /// then previews the next random cards from that state without removing them.
        /// </summary>
        public List<Card> GetNextRandomCards(BangGameState gameState, int currentPlayerId, int quantityCards, CardZone cardZone)
        {
            ComputeEvents(gameState, currentPlayerId, true);
            List<int> nextCardsIndexInPile = GetNextRandomCardsIndexInPile(Computation, quantityCards);
            List<Card> nextCards = new List<Card>();
            int countIndex = 0;
            nextCards.AddRange(nextCardsIndexInPile.ConvertAll<Card>((cardIndex) => { return new Card(Computation.DataCardsInPile[cardIndex], cardZone, CardContext.None, countIndex++, cardIndex, currentPlayerId, true); }));

            return nextCards;
        }

        /// <summary>
        /// Lists the shared draw-for-all cards not yet picked, each with its slot as index.
        /// </summary>
        public List<Card> GetRemainingDrawForAllCards(BangGameState gameState, int currentPlayerId)
        {
            ComputeEvents(gameState, currentPlayerId);
            List<Card> cards = new List<Card>();
            for (int i = 0; i < Computation.LastDrawForAllCards.Count; i++)
            {
                int cardIndexInPile = Computation.LastDrawForAllCards[i];
                if (cardIndexInPile > -1)
                {
                    cards.Add(new Card(Computation.DataCardsInPile[cardIndexInPile], CardZone.DrawForAllZone, CardContext.None, i, cardIndexInPile, -1, true));
                }
            }
            return cards;
        }

        /// <summary>
        /// Counts the player's UseAbility events after their last completed turn end; with no such
        /// turn end every one counts.
        /// </summary>
        public int GetCountAbilityUsed(BangGameState gameState, int currentPlayerId)
        {
            ComputeEvents(gameState, currentPlayerId);
            int indexLastTurnEnded = gameState.Events.FindLastIndex((e) =>
            {
                return (e is TurnEndedEvent && e.PlayerLocalID == currentPlayerId && ((TurnEndedEvent)e).NeedResponseFromPlayer == -1);
            });
            return gameState.Events.FindAll((e) => { return e is UseAbility && e.PlayerLocalID == currentPlayerId && gameState.Events.IndexOf(e) > indexLastTurnEnded; }).Count;
        }

        /// <summary>
        /// Counts players per role, dead players included.
        /// </summary>
        public Dictionary<PlayerRole, int> GetCountPlayerRoles(BangGameState gameState, int currentPlayerId)
        {
            ComputeEvents(gameState, currentPlayerId);
            Dictionary<PlayerRole, int> returnedDic = new Dictionary<PlayerRole, int>();
            foreach (Player player in Computation.Players)
            {
                if (returnedDic.ContainsKey(player.Role))
                {
                    returnedDic[player.Role]++;
                }
                else
                {
                    returnedDic.Add(player.Role, 1);
                }
            }

            return returnedDic;
        }

        /// <summary>
        /// Without a player it is true only when the newest event is the first StartOfTurn of the
        /// game. With a player it counts that player's turn starts that are not reactions and is
        /// true for at most one.
        /// </summary>
        public bool IsFirstTurn(BangGameState gameState, int currentPlayerId, Player player = null)
        {
            ComputeEvents(gameState, currentPlayerId);

            if (player == null)
            {
                if (gameState.Events.Last() is StartOfTurnEvent)
                {
                    return gameState.Events.FindAll(e => { return e is StartOfTurnEvent; }).Count == 1;
                }
                else
                {
                    return false;
                }
            }

            int RoundsPlayed = 0;
            bool isReacting = false;

            foreach (IEvent e in gameState.Events)
            {
                StartOfTurnEvent startOfTurnEvent = e as StartOfTurnEvent;
                TurnEndedEvent turnEndedEvent = e as TurnEndedEvent;
                if (turnEndedEvent != null)
                {
                    // A TurnEnded asking this player to respond starts a reaction; the player's
                    // own later TurnEnded not asking them ends it, so turn starts during a
                    // reaction are not counted.
                    bool needResponseFromPlayer = turnEndedEvent.NeedResponseOfOtherPlayers != null && Array.Exists(turnEndedEvent.NeedResponseOfOtherPlayers, (v) => { return v == player.Index; });
                    if (needResponseFromPlayer)
                    {
                        isReacting = true;
                    }
                    else if (turnEndedEvent.PlayerLocalID == player.Index)
                    {
                        isReacting = false;
                    }
                }
                if (startOfTurnEvent != null && startOfTurnEvent.PlayerLocalID == player.Index && !isReacting)
                {
                    RoundsPlayed++;
                }
            }

            return RoundsPlayed <= 1;
        }

        public int GetProgressionValue(BangGameState gameState, int currentPlayerId, float progressionPerTurn)
        {
            ComputeEvents(gameState, currentPlayerId);
            // Overwrites the value summed from played cards during replay; 2.5 per turn after 3
            // turn starts gives (int)7.5 = 7.
            Computation.ProgressionValue = (int)(progressionPerTurn * gameState.Events.FindAll(c => { return c is StartOfTurnEvent; }).Count);
            return Computation.ProgressionValue;
        }

        public int GetCurrentTurn(BangGameState gameState, int currentPlayerId)
        {
            ComputeEvents(gameState, currentPlayerId);
            return Computation.TurnIndex;
        }

        [ShowInInspector]
        public BangComputation Computation = new BangComputation();
        /// <summary>
        /// Event count at the last replay; -1 makes the first non-empty event list trigger a
        /// replay.
        /// </summary>
        int _prevCounGameState = -1;
    }
}
