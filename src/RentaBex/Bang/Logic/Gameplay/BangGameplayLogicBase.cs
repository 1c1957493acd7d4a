/*
 * Runs the turn flow of a role-based card game as Unity coroutines, keeping every game step as an
 * event appended to GameState.Events. Players and cards are never stored here; BangGameEngine
 * recomputes them from that event list and the current seat id, and RefreshPlayers caches the
 * resulting snapshots. UpdateNextPlayer picks the seat at the head of GameState.NextPlayers and
 * starts StartPlayerTurn. That coroutine leads through PutCard, PlayCard and ResumeCard into
 * PlayStackActionAsync, which runs card actions off a shared list that the handlers may extend. An
 * action that needs other players sets State to EndOfTurn and stores an EndOfTurn coroutine, which
 * rebuilds the NextPlayers queue, records a TurnEndedEvent naming who must respond, and calls the
 * overridable NextPlayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RentaBex.Bang.Logic.Engine;
using RentaBex.Common.Plugin.Manager.Coroutine;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Logic;
using RentaBex.WelviNor.Plugin.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Network;
using Assets.Code.Domain.Cards;
using Assets.Code.Domain.Events;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.Model.Cards.CardBehaviours;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Model.Persistence;
using Assets.Code.View;
using Assets.Code.View.Game.UI;
using com.zenmerix;
using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;
using Player = Assets.Code.Model.Player;

namespace RentaBex.Bang.Logic.Gameplay
{
    /// <summary>
    /// Abstract base for the turn logic; subclasses supply NextPlayer and DistantPlayerTurn and may
    /// override the virtual view wrappers and event creators to change or skip animations and
    /// records.
    /// </summary>
    [Serializable]
    public abstract class BangGameplayLogicBase : LogicBase<BangGameState>, IGameplayLogic<BangGameState, BangGameEngine>, IDisposable
    {
        /// <summary>
        /// Holds the event log, seats, draw order and NextPlayers queue; all Player and Card
        /// objects used below are derived from it on demand.
        /// </summary>
        [ShowInInspector]
        private BangGameState _gameState;
        public BangGameState GameState
        {
            get { return _gameState; }
            set { _gameState = value; }
        }

        [ShowInInspector]
        private BangGameEngine _gameEngine;
        public BangGameEngine GameEngine
        {
            get { return _gameEngine; }
            set { _gameEngine = value; }
        }

        /// <summary>
        /// Snapshots cached by RefreshPlayers from the engine's flags; they go stale as soon as a
        /// new event is added, so code that adds an event and then reads these calls RefreshPlayers
        /// first.
        /// </summary>
        [ShowInInspector] [FoldoutGroup("Players")] public Player CurrentPlayer;
        /// <summary>
        /// Receives the old CurrentPlayer on every RefreshPlayers call, so it is the current player
        /// before the last refresh, not necessarily the player of the previous turn.
        /// </summary>
        [ShowInInspector] [FoldoutGroup("Players")] public Player PreviousPlayer;
        [ShowInInspector] [FoldoutGroup("Players")] public Player LocalPlayer;
        [ShowInInspector] [FoldoutGroup("Players")] public Player PreviousLocalPlayer;
        [ShowInInspector] [FoldoutGroup("Players")] public Player MainPlayer;
        [ShowInInspector] [FoldoutGroup("Players")] public Player TargetPlayer;
        /// <summary>
        /// Also used as the source card for LoopOnActions and GiveCard, and compared against the
        /// Bang data card and ability attack cards in TargetLoseLifeAction.
        /// </summary>
        public Card CurrentCard; // the card played
        /// <summary>
        /// Its LocalId is what GetPlayers passes to the engine, so changing it changes which player
        /// is reported as current on the next refresh.
        /// </summary>
        [HideInInspector] public IPlayerSeat CurrentPlayerSeat { get; set; }
        /// <summary>
        /// Coarse phase flag that gates the flow: PlayStackActionAsync stops once it reads
        /// EndOfTurn, and StartPlayerTurn and LocalPlayerTurn start only from InGame or
        /// WaitingOtherPlayers.
        /// </summary>
        public BangStates State;
        /// <summary>
        /// Deferred EndOfTurn coroutine created by an action handler; PlayStackActionAsync clears
        /// it at the start of each run and ResumeCard runs it once the EndOfAction event has been
        /// added.
        /// </summary>
        IEnumerator _endOfTurnAction;

        public BangGameplayLogicBase(ServerConnection serverConnection, BangPersistence persistence) : base(serverConnection, persistence)
        {
        }


        /// <summary>
        /// Replaces the engine and state with new empty instances and clears the current seat,
        /// leaving the logic in NotInGame until GameStart.
        /// </summary>
        public virtual void Init()
        {
            CurrentPlayerSeat = null;
            GameEngine = new BangGameEngine();
            GameState = new BangGameState();

            State = BangStates.NotInGame;

            if (CurrentPlayerSeat != null)
            {
                foreach (var p in GetPlayers())
                {
                    Log($"{p.Name} : {p.DataCharacter.KeyName} - {p.Role}");
                }
            }
        }

        /// <summary>
        /// Builds a zero-filled grid sized seats squared (5 seats give 25 bytes), the same seat
        /// count that ChangePlayerRoleGuessed hands to Tools, and stores it through
        /// Tools.EncryptAllGuessedPlayerRoles.
        /// </summary>
        public void InitEncryptedGuessedPlayerRoles()
        {
            byte[] clearedArray = new byte[GameState.PlayerSeats.Count * GameState.PlayerSeats.Count];
            GameState.PlayerRoleGuessed = Tools.EncryptAllGuessedPlayerRoles(clearedArray);
        }

        /// <summary>
        /// Marks the match as running and reports its start to analytics, which labels it as
        /// created, joined or resumed.
        /// </summary>
        public void GameStart()
        {
            State = BangStates.InGame;
            AnalyticsMatchStart();
        }

        /// <summary>
        /// After a load, cuts off events from a turn that was in progress so play restarts at a
        /// turn boundary, then rebuilds NextPlayers and the current seat from what remains.
        /// </summary>
        protected virtual void TruncateLoadedGameState()
        {
            if (IsGameOverOrGameOutcome())
            {
                Debug.LogWarning("TruncateLoadedGameState - Game is already Over");
                return;
            }

            // The cut point is the later of the last TurnEndedEvent and the event just before the
            // last StartOfTurnEvent. Example: TurnEnded at 10, StartOfTurn at 11, events up to 14
            // give max(10, 10) = 10, so 11 to 14 are removed; a TurnEnded at 14 gives 14 and
            // nothing goes.
            int lastTurnEndEventIndex =
                GameState.Events.FindLastIndex(e => e is TurnEndedEvent);

            int lastTurnStartEventIndex =
                GameState.Events.FindLastIndex(e => e is StartOfTurnEvent);

            int indexLastEventToKeep = Mathf.Max(lastTurnEndEventIndex, lastTurnStartEventIndex - 1);
            // A cut index of 0 or below, including -1 when neither event type exists, removes
            // nothing and leaves NextPlayers as loaded.
            if (indexLastEventToKeep > 0)
            {
                // Removes every event whose position in the list lies after the cut, and logs
                // their descriptions.
                List<IEvent> eventsRemoved =
                    GameState.Events.FindAllAndRemove(e => GameState.Events.IndexOf(e) > indexLastEventToKeep);
                string eventsInfo = string.Join(", ", eventsRemoved.ConvertAll(e => e.ToString()).ToArray());
                Debug.LogWarning("TruncateLoadedGameState - Events removed : " + eventsInfo);

                // The queue is only rebuilt when a TurnEndedEvent exists beyond index 0; otherwise
                // the saved NextPlayers is kept.
                if (lastTurnEndEventIndex > 0)
                {
                    List<int> nextPlayers = new List<int>();
                    TurnEndedEvent lastTurnEndedEvent = GameState.Events[lastTurnEndEventIndex] as TurnEndedEvent;
                    int nextPlayerIndex = -1;
                    // When that turn waited for a response, the players asked to respond go first
                    // and the rotation then starts at the player who waited; otherwise the
                    // rotation starts at the seat after the one that ended.
                    if (lastTurnEndedEvent.NeedResponseFromPlayer != -1)
                    {
                        if (lastTurnEndedEvent.NeedResponseOfOtherPlayers != null &&
                            lastTurnEndedEvent.NeedResponseOfOtherPlayers.Length > 0)
                        {
                            nextPlayers.AddRange(lastTurnEndedEvent.NeedResponseOfOtherPlayers);
                        }

                        nextPlayerIndex = lastTurnEndedEvent.NeedResponseFromPlayer;
                    }
                    else
                    {
                        nextPlayerIndex = lastTurnEndedEvent.PlayerLocalID + 1;
                    }

                    for (int i = 0; i < GameState.PlayerSeats.Count; i++)
                    {
                        // Seat ids are 1-based. With 4 seats and nextPlayerIndex 5 (player 4
                        // ended), i = 0 to 3 give Mod(4..7, 4) + 1 = 1, 2, 3, 4; dead players are
                        // left out of the rotation.
                        var player = GetPlayer(Tools.Mod(nextPlayerIndex + i - 1, GameState.PlayerSeats.Count) + 1);
                        if (!player.IsDead)
                        {
                            nextPlayers.Add(player.Index);
                        }
                    }

                    GameState.NextPlayers = nextPlayers;
                    Debug.LogWarning("TruncateLoadedGameState - Next players : " + string.Join(",", GameState.NextPlayers));
                }
            }
            else
            {
                Debug.LogWarning("TruncateLoadedGameState - no events removed");
            }

            // NextPlayers must hold at least one id here, since its first entry picks the seat
            // that resumes.
            CurrentPlayerSeat =
                GameState.PlayerSeats.Find(ps => ps.LocalId == GameState.NextPlayers[0]);

            RefreshPlayers();
        }

        /// <summary>
        /// Resolves a card the user dropped on a player: play it on the table or on a player, put
        /// it in the reserve, or send it back to the hand. The event is recorded before the
        /// matching animation, and played cards are then resolved through PlayCard.
        /// </summary>
        public virtual IEnumerator PutCard(Card card, int? targetPlayerIndex = null)
        {
            bool reserveCard = false;
            bool playCard = false;
            bool attack = false;
            bool giveCard = false;
            Card oldWeapon = null;


            // A null target or an unavailable card leaves every flag false, which ends in the
            // branch that releases the card back to the hand.
            if (card.IsAvailable && targetPlayerIndex != null)
            {
                PutCardOnPlayer putCardOnPlayerAction = card.GetBehaviourOfType<PutCardOnPlayer>();
                PutCardOnTable putCardOnTableAction = card.GetBehaviourOfType<PutCardOnTable>();
                GiveCard giveCardAction = card.GetCardActionOfType<GiveCard>();

                // Immediate and Permanent cards with a put-on-player or put-on-table behaviour are
                // played; a put-on-player behaviour also marks an attack even when a table
                // behaviour exists, and a GiveCard action marks the card as given.
                if ((card.DataCard.TypeCard == TypeCard.Immediate || card.DataCard.TypeCard == TypeCard.Permanent) &&
                    (putCardOnPlayerAction != null || putCardOnTableAction != null))
                {
                    if (putCardOnTableAction != null) playCard = true;
                    if (putCardOnPlayerAction != null)
                    {
                        playCard = true;
                        attack = true;
                    }

                    if (giveCardAction != null)
                    {
                        giveCard = true;
                    }
                }
                else if (card.Zone == CardZone.Hand && targetPlayerIndex == CurrentPlayer.Index)
                {
                    reserveCard = true;
                }
                else if (card.Zone == CardZone.Reserve)
                {
                    if (putCardOnTableAction != null) playCard = true;
                    if (putCardOnPlayerAction != null)
                    {
                        playCard = true;
                        attack = true;
                    }
                }

                // If an attack/putCardOnPlayer is left in reserve when the player with the card dies
                if (attack && !GameplayManager.GameplayLogic.GetPlayersInRange(card).Exists(p => p.Index == targetPlayerIndex))
                {
                    playCard = false;
                    attack = false;
                }

                // The weapon already in the reserve is looked up before the new one moves, so the
                // old one can be discarded as the new one is equipped.
                if (reserveCard && card.Is<IsWeapon>())
                {
                    oldWeapon = GetPlayerCards(CurrentPlayer.Index, CardZone.Reserve).Find(c => c.Is<IsWeapon>());
                }
            }

            // Special cards show the current player's ability effect in a coroutine that is
            // started but not awaited.
            if (playCard && card.IsSpecialCard)
            {
                CoroutineManager.StartCoroutine(CurrentPlayer.DataCharacter.Behaviour.ShowAbilityEffect(CurrentPlayer, false));
            }

            // For a fake card, the event is told not to send the card to the discard pile and no
            // move to the active slot is animated.
            if (playCard && attack && !giveCard)
            {
                CreateEventPlayCardOnPlayer(targetPlayerIndex.Value, card, !card.IsFake());
                State = BangStates.CardMoving;

                if (!card.IsFake())
                    yield return MoveCardToActive(card);
            }
            else if (playCard && attack && giveCard)
            {
                CreateEventPlayCardOnPlayer(targetPlayerIndex.Value, card, false);
            }
            else if (playCard && !attack)
            {
                CreateEventPlayCard(CurrentPlayer.Index, card);
                State = BangStates.CardMoving;

                yield return MoveCardToActive(card);
            }
            else if (reserveCard)
            {
                if (oldWeapon != null)
                {
                    // The discard event for the old weapon is added before the reserve event for
                    // the new one, so the log replays them in that order.
                    CreateEventDiscardCard(oldWeapon, CurrentPlayer.Index);
                    CoroutineManager.StartCoroutine(MoveCardToDiscard(oldWeapon,
                        false)); // No WaitForEnd => Old weapon move to discard while new one equip
                }

                CreateEventPutCardInReserve(card);
                State = BangStates.CardMoving;

                yield return MoveCardToReserve(card, CurrentPlayer.Index);

                // Equipping runs only after the card has reached the reserve, using the weapon
                // data from the card's DataCard.
                if (card.Is<IsWeapon>())
                {
                    yield return EquipWeapon(card.DataCard.GetBehaviourOfType<IsWeapon>().DataWeapon);
                }
            }
            else // reset displayMode of card to hand
            {
                // CardMoving holds while the card animates back; State returns to MainTurn after
                // the refresh below.
                State = BangStates.CardMoving;
                yield return GameViewManager.GameView.ReleaseSelectedCard();
            }

            RefreshPlayers();

            if (playCard)
            {
                yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.BeforePlayCard);
                
                // play card
                yield return PlayCard(card);

                // card is not on the table so it is still active. 
                if (IsState(BangStates.MainTurn, BangStates.PlayingCard) && !giveCard && !card.IsFake())
                {
                    yield return MoveCardToDiscard(card, false);
                }
            }
            else
            {
                State = BangStates.MainTurn;
            }

            // Only the main player's board is refreshed here; other players' boards are refreshed
            // by the flows that act for them.
            if (CurrentPlayer.IsMainPlayer)
                GameViewManager.GameView.RefreshBoard();

            if (playCard || reserveCard)
                yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.AfterPlayCard);

            // Any play may empty a hand, so every PutCard ends by running the abilities triggered
            // by an empty hand.
            yield return WhenNoMoreCardInHand();
        }

        /// <summary>
        /// Builds (player, distance) pairs and filters them, returning only the players. An
        /// unavailable card or a Permanent already in the reserve yields an empty list; a Pending
        /// card in hand or a card with no put-on-player behaviour yields only the current player.
        /// </summary>
        public List<Player> GetPlayersInRange(Card card)
        {
            List<Tuple<Player, int>> targetPlayers = new List<Tuple<Player, int>>();

            PutCardOnPlayer putCardOnPlayerAction = card.GetBehaviourOfType<PutCardOnPlayer>();

            Player p = GetPlayer(CurrentPlayer.Index);

            if (card.IsAvailable && !(card.DataCard.TypeCard == TypeCard.Permanent && card.Zone == CardZone.Reserve))
            {
                if (card.DataCard.TypeCard == TypeCard.Pending && card.Zone == CardZone.Hand ||
                    putCardOnPlayerAction == null)
                {
                    targetPlayers.Add(new Tuple<Player, int>(p, 0));
                }
                else
                {
                    // With MaximumWithScope and MaximumRange 1, distances 0 and 1 are kept and 2
                    // is dropped; InRangeAttack distances include the weapon range, so only values
                    // of 0 or less remain. Any other DistanceType leaves the list empty before
                    // Self is applied.
                    if (putCardOnPlayerAction.DistanceType == DistanceType.NoConstraint)
                    {
                        targetPlayers = GetAllPlayersDistances(false, false);
                    }
                    else if (putCardOnPlayerAction.DistanceType == DistanceType.MaximumWithScope)
                    {
                        targetPlayers = GetAllPlayersDistances(true, false);
                        targetPlayers.RemoveAll(pd => pd.Item2 > putCardOnPlayerAction.MaximumRange);
                    }
                    else if (putCardOnPlayerAction.DistanceType == DistanceType.InRangeAttack)
                    {
                        targetPlayers = GetAllPlayersDistances(true, true);
                        targetPlayers.RemoveAll(pd => pd.Item2 > 0);
                    }

                    if (putCardOnPlayerAction.Self)
                    {
                        targetPlayers.Add(new Tuple<Player, int>(p, 0));
                    }

                    if (putCardOnPlayerAction.ExludeRole)
                    {
                        targetPlayers.RemoveAll(tp => tp.Item1.Role == putCardOnPlayerAction.RoleExcluded);
                    }

                    if (putCardOnPlayerAction.OnlyPlayerWithCards)
                    {
                        // Players with no cards in hand or reserve are removed for cards that need
                        // something to take.
                        targetPlayers.RemoveAll(tp => tp.Item1.CountCardsInHand + tp.Item1.CountCardsInReserve == 0);
                    }

                    // A Permanent cannot be put on a player whose reserve already holds a card
                    // with the same DataCard reference.
                    if (card.DataCard.TypeCard == TypeCard.Permanent)
                    {
                        targetPlayers.RemoveAll(tp =>
                            GetPlayerCards(tp.Item1.Index, CardZone.Reserve)
                                .Exists(c => c.DataCard == card.DataCard));
                    }

                    // Players at full life are removed, so a life card with OnlyMissingLife cannot
                    // target them.
                    if (card.DataCard.Is<OnlyMissingLife>())
                    {
                        targetPlayers.RemoveAll(tp => tp.Item1.Life == tp.Item1.MaxLife);
                    }

                    // Dead players are removed last, so the filters above also saw them.
                    targetPlayers.RemoveAll(tp => tp.Item1.IsDead);
                }
            }

            return targetPlayers.ConvertAll(pd => pd.Item1) ?? new List<Player>();
        }

        /// <summary>
        /// Resolves a played card. A character ability for played cards may run first and, with
        /// ReplaceCardAction, cancel the card's own actions; ResumeCard then runs an empty list and
        /// only does the end-of-action bookkeeping.
        /// </summary>
        public IEnumerator PlayCard(Card card)
        {
            State = BangStates.PlayingCard;
            bool playCard = true;

            IWhenPlayCard whenPlayCard = CurrentPlayer.GetAbility<IWhenPlayCard>();
            if (whenPlayCard != null &&
                whenPlayCard.CanApply(card))
            {
                yield return whenPlayCard.ApplyAbility(CurrentPlayer, card);
                if (whenPlayCard.ReplaceCardAction)
                {
                    playCard = false;
                }
            }

            CurrentCard = card;

            RefreshPlayers();
            GameViewManager.GameView.RefreshBoard();

            List<CardAction> cardActions = new List<CardAction>();

            if (playCard)
            {
                IBehaviourCardActions behaviourCardAction;

                // A put-on-player behaviour takes precedence over a put-on-table one when a card
                // has both.
                behaviourCardAction = card.GetBehaviourOfType<PutCardOnPlayer>();
                if (behaviourCardAction == null)
                {
                    behaviourCardAction = card.GetBehaviourOfType<PutCardOnTable>();
                }

                if (behaviourCardAction != null)
                {
                    // The actions are copied because PlayStackActionAsync inserts follow-up
                    // actions into the list it runs, which would otherwise change the card
                    // behaviour's own list.
                    cardActions = new List<CardAction>(behaviourCardAction.Actions);
                }
            }

            yield return ResumeCard(CurrentCard, cardActions);
        }

        /// <summary>
        /// Runs a list of actions for a card and then decides whether the turn ends. The last value
        /// it yields is the bool isEndOfTurn, which StartPlayerTurn reads through the enumerator's
        /// Current after it finishes.
        /// </summary>
        public IEnumerator ResumeCard(Card card, List<CardAction> stackActions, bool isCardOfCurrentPlayer = true)
        {
            // The state is captured before the actions run, so a card started from InGame, such as
            // a start-of-turn card, still gets its EndOfAction event after the actions have
            // changed the state.
            BangStates previousState = State;  
            yield return PlayStackActionAsync(card, stackActions);

            bool isEndOfTurn = false;
            if (isCardOfCurrentPlayer)
            {
                // A reaction to another player's card (isCardOfCurrentPlayer false) records no
                // EndOfAction; it ends the reacting turn below instead.
                if (State == BangStates.PlayingCard || State == BangStates.MainTurn || previousState == BangStates.InGame)
                {
                    CreateEventEndOfAction(); // Next Card
                    // The main player goes back to MainTurn to keep playing; a non-main current
                    // player stays in PlayingCard.
                    if (CurrentPlayer.IsMainPlayer && State == BangStates.PlayingCard)
                        State = BangStates.MainTurn;
                }
            }

            /* MUST come after CreateEventEndOfAction, because we need the state update to EndOfTurn AFTER (or else it will break
               the state EndOfTurn) */
            if (State == BangStates.EndOfTurn)
            {
                isEndOfTurn = true;
                // Runs the EndOfTurn coroutine stored by the action that stopped the list.
                yield return _endOfTurnAction;
            }
            else if (!isCardOfCurrentPlayer)
            {
                // A reacting player's turn ends when it was a ReactionTurn or when the current
                // player is not the main player.
                if (State == BangStates.ReactionTurn || !CurrentPlayer.IsMainPlayer)
                {
                    isEndOfTurn = true;
                    yield return EndOfTurn(null, false);
                }
            }

            RefreshPlayers();
            yield return isEndOfTurn;
        }

        /// <summary>
        /// Base implementation answers false; subclasses may override it.
        /// </summary>
        public virtual bool IsGameJustLoaded()
        {
            return false;
        }

        /// <summary>
        /// True when the player's last TurnEndedEvent comes after its last StartOfTurnEvent. With
        /// neither event both indexes are -1 and the answer is false; an end with no start gives
        /// true.
        /// </summary>
        public bool IsPlayerTurnOver(int playerId)
        {
            int lastIndexStartOfTurn =
                GameState.Events.FindLastIndex(e => e is StartOfTurnEvent && e.PlayerLocalID == playerId);

            return GameState.Events.FindLastIndex(e => e is TurnEndedEvent && e.PlayerLocalID == playerId) >
                   lastIndexStartOfTurn;
        }

        /// <summary>
        /// Player objects are rebuilt by the engine on each GetPlayers call, so the bot flag is
        /// reapplied from the seat type every time. Find returns null when no player has the flag,
        /// so any of the cached snapshots can become null.
        /// </summary>
        public void RefreshPlayers()
        {
            List<Player> players = GetPlayers();

            foreach (var p in players)
            {
                var pSeat = GameState.PlayerSeats.Find(ps => ps.LocalId == p.Index);
                if (pSeat is RobotPlayerSeat)
                {
                    p.IsBot = true;
                }
            }

            PreviousPlayer = CurrentPlayer;
            CurrentPlayer = players.Find(p => p.IsCurrentPlayer);
            MainPlayer = players.Find(p => p.IsMainPlayer);
            PreviousLocalPlayer = players.Find(p => p.IsPreviousLocalPlayer);
            LocalPlayer = players.Find(p => p.IsLocalPlayer);
            TargetPlayer = players.Find(p => p.IsTargetPlayer);
        }

        /// <summary>
        /// Shows the main player's last played card in the active slot, or hides the slot when
        /// there is none; MainPlayer must already be set.
        /// </summary>
        public void RefreshActiveCard()
        {
            Card lastPlayedCard = GetLastPlayedCard(MainPlayer.Index);
            if (lastPlayedCard != null)
            {
                CoroutineManager.StartCoroutine(GameViewManager.GameView.MoveCardToActive(lastPlayedCard));
            }
            else
            {
                GameViewManager.GameView.HideActiveSlot();
            }
        }

        /// <summary>
        /// Starts or resumes a seat's turn along one of three paths: reacting to another player's
        /// card, playing back after others reacted to this seat's card, or a normal turn with
        /// start-of-turn cards, a draw and the main phase.
        /// </summary>
        public virtual IEnumerator StartPlayerTurn(IPlayerSeat playerSeat)
        {
            if ((State != BangStates.InGame && State != BangStates.WaitingOtherPlayers))
            {
                yield break;
            }

            StartOfTurnEvent startOfTurnEvent =
                GameState.Events.FindLast(e => e is StartOfTurnEvent) as StartOfTurnEvent;

            // When the last StartOfTurn already belongs to this seat, as after a reaction or a
            // reload, no new StartOfTurn is added, and further down the two-card draw is replaced
            // by resuming the last played card.
            bool newTurn = startOfTurnEvent == null || startOfTurnEvent.PlayerLocalID != playerSeat.LocalId;
            if (newTurn)
            {
                CreateEventStartPlayerTurn();
            }

            // turnEnded is the latest TurnEndedEvent of any player; lastTurnEndedOfCurrentPlayer
            // is this seat's own latest one.
            TurnEndedEvent turnEnded =
                GameState.Events.FindLast(e => e is TurnEndedEvent) as TurnEndedEvent;

            TurnEndedEvent lastTurnEndedOfCurrentPlayer =
                GameState.Events.FindLast(e => e is TurnEndedEvent && e.PlayerLocalID == CurrentPlayerSeat.LocalId) as
                    TurnEndedEvent;

            RefreshPlayers();

            Log("----- <b>" + CurrentPlayer.Name + "</b> -----");

            yield return GameViewManager.GameView.StartGame();
            
            yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.PlayerTurn, CurrentPlayer);

            // Reaction path: this seat is listed among the players asked to respond in the latest
            // end of turn and is not the player who asked.
            if (turnEnded != null && turnEnded.NeedResponseOfOtherPlayers != null && Array.Exists(turnEnded.NeedResponseOfOtherPlayers,
                    v => v == playerSeat.LocalId) &&
                turnEnded.NeedResponseFromPlayer != CurrentPlayerSeat.LocalId)
            {
                // The card and action to react to come from the asking player's last played card
                // and the stored action id; the action alone is resumed as another player's card,
                // so ResumeCard ends this turn afterwards.
                CurrentCard = GetLastPlayedCard(turnEnded.NeedResponseFromPlayer);

                CardAction actionToReactTo = CurrentCard.DataCard.GetCardAction(turnEnded.ResponseToActionId);

                Log("<b>" + CurrentPlayer.Name + "</b> must react to " + GetPlayer(turnEnded.NeedResponseFromPlayer).Name +
                    " action : " + actionToReactTo.GetType().Name + " of the card <b>" + CurrentCard.DataCard.name + "</b>");

                State = BangStates.ReactionTurn;
                yield return GameViewManager.GameView.ShowPlayerTurnPopup(CurrentPlayer, MainPlayer, CurrentCard);
                yield return ResumeCard(CurrentCard, new List<CardAction> { actionToReactTo }, false);

                if (Persistence.GameType == GameType.OnlineHumansOnly)
                {
                    yield return GameViewManager.GameView.ShowCarousels();
                }
            }
            else if (lastTurnEndedOfCurrentPlayer != null &&
                     lastTurnEndedOfCurrentPlayer.NeedResponseFromPlayer == CurrentPlayer.Index)
            {
                State = BangStates.InGame;
                CurrentCard = GetLastPlayedCard(CurrentPlayer.Index);
                if (CurrentCard == null)
                {
                    Debug.LogWarning("StartPlayerTurn - Back from reaction - CurrentCard is NULL");
                }

                CardAction actionToReactTo = null;
                List<Player> players = GetPlayers();
                Player targetPlayer =
                    players.Find(ps => ps.Index == turnEnded.PlayerLocalID);                    

                // The card's zone is set to Table while its remaining actions are resumed.
                CurrentCard.Zone = CardZone.Table;

                List<CardAction> actionsToPlay = new List<CardAction>(); 
                if (turnEnded.NeedResponseFromPlayer == -1) // response to another action
                {
                    actionToReactTo = CurrentCard.DataCard.GetCardAction(
                        lastTurnEndedOfCurrentPlayer.ResponseToActionId);

                    // All actions of the card after the stored action id are resumed, continuing
                    // the card where it paused.
                    actionsToPlay = CurrentCard.DataCard.GetCardActionsWithoutInnerAfterCardIndex(
                        lastTurnEndedOfCurrentPlayer.ResponseToActionId);

                }
                else // response to action to another player's card
                {
                    TargetPlayer = targetPlayer;
                    actionToReactTo = CurrentCard.DataCard.GetCardAction(turnEnded.ResponseToActionId);

                    // Only the referenced action is replayed, with TargetPlayer set to the last
                    // reacting player.
                    actionsToPlay = new List<CardAction> { actionToReactTo };

                }

                Log("<b>" + CurrentPlayer.Name + "</b> play back after action : " + actionToReactTo.GetType().Name +
                    " of the card <b>" + CurrentCard.DataCard.name + "</b>");

                yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.MainPlayerPlayBack);

                yield return GameViewManager.GameView.ShowPlayerTurnPopup(CurrentPlayer, targetPlayer, CurrentCard);
                yield return GameViewManager.GameView.ShowCarousels();

                State = BangStates.MainTurn;
                yield return ResumeCard(CurrentCard, actionsToPlay);

                // After the resumed actions, the card is discarded and kills among the players who
                // were asked to respond are penalised or rewarded.
                yield return MoveCardToDiscard(CurrentCard, false);

                yield return CheckMurderPenalty();

                GameViewManager.GameView.RefreshBoard();

                // A bot keeps playing only if resuming did not already end its turn.
                if (CurrentPlayer.IsBot && !IsPlayerTurnOver(lastTurnEndedOfCurrentPlayer.NeedResponseFromPlayer))
                {
                    // PlayAI
                    yield return AIManager.Instance.PlayAI(CurrentPlayer);
                }
            }
            else
            {
                State = BangStates.InGame;
                yield return GameViewManager.GameView.ShowPlayerTurnPopup(CurrentPlayer, null, null);

                yield return new WaitForSeconds(0.5f);

                bool continueLoop = true;
                bool isEndOfTurn = false;
                // The reserve is re-read from the state on each pass, so cards moved out of it by
                // an earlier pass are not picked again; the loop stops when none are left or a
                // card ends the turn.
                while (continueLoop)
                {
                    List<Card> startOfTurnCards = GetPlayerCards(CurrentPlayer.Index, CardZone.Reserve, TypeCard.All, CardContext.Normal)
                        .FindAll(c => c.GetBehaviourOfType<StartOfTurn>() != null);

                    if (startOfTurnCards.Count > 0)
                    {
                        // Only the first card after sorting with StartOfTurnCardComparer is
                        // resolved on each pass.
                        startOfTurnCards.Sort(new StartOfTurnCardComparer());

                        CurrentCard = startOfTurnCards.First();
                        List<CardAction> startOfTurnActions = new List<CardAction>(CurrentCard.GetBehaviourOfType<StartOfTurn>().Actions);

                        CreateEventPlayCardOnPlayer(CurrentPlayer.Index, CurrentCard, false);

                        IEnumerator enmResumeCard = ResumeCard(CurrentCard, startOfTurnActions);
                        yield return enmResumeCard;

                        //if end of turn -> stop the while loop and the EndOfTurn coroutine
                        if ((bool) enmResumeCard.Current)
                        {
                            isEndOfTurn = true;
                            continueLoop = false;
                        }

                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        continueLoop = false;
                    }
                }

                // A turn ended by a start-of-turn card skips the draw and the main phase entirely.
                if (isEndOfTurn)
                {
                    yield break;
                }


                if (newTurn)
                {
                    // A character ability for the opening draw replaces the default draw of two
                    // cards.
                    IWhenDrawCardOnStart whenDrawCardOnStart = CurrentPlayer.GetAbility<IWhenDrawCardOnStart>();
                    if (whenDrawCardOnStart != null)
                    {
                        yield return whenDrawCardOnStart.ApplyAbility(CurrentPlayer);
                    }
                    else
                    {
                        yield return GameViewManager.GameView.ShowCarousels();
                        if (!DebugManager.Instance.IsInDebugMode || !DebugManager.Instance.DebugMode.SkipCardDistribution)
                        {
                            // distribute 2 cards
                            CreateEventDrawCards(CurrentPlayer.Index, 2);
                            // The draw event is added first because DistributeCards animates the
                            // last hand cards read back from the state.
                            yield return DistributeCards(2);
                        }
                    }
                }
                else
                {
                    // On a resumed turn without a pending reaction, the first action of this
                    // seat's last played card is played again and the card is then discarded.
                    CurrentCard = GetLastPlayedCard(CurrentPlayer.Index);
                    if (CurrentCard != null)
                    {
                        CardAction actionToReactTo = CurrentCard.DataCard.GetCardAction(0);
                        Log("<b>" + CurrentPlayer.Name + "</b> resume action " + actionToReactTo.GetType().Name +
                            " of the card <b>" + CurrentCard.DataCard.name + "</b>");

                        yield return ResumeCard(CurrentCard, new List<CardAction> { actionToReactTo });

                        yield return MoveCardToDiscard(CurrentCard, false);
                    }
                }

                yield return GameViewManager.GameView.ShowCarousels();

                yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.AfterCardsAreDistributed);

                // Only now can the main player act freely; bots then play their whole turn through
                // AIManager.
                State = BangStates.MainTurn;

                GameViewManager.GameView.RefreshBoard();

                if (CurrentPlayer.IsBot)
                {
                    // PlayAI
                    yield return AIManager.Instance.PlayAI(CurrentPlayer);
                }
            }

            yield return null;
        }

        /// <summary>
        /// Runs the actions by index over a list that handlers extend with InsertRange at i + 1, so
        /// follow-ups run right after the current action. Example: [SlotMachine, X] with success
        /// actions [A, B] becomes [SlotMachine, A, B, X]. An action of none of the listed types is
        /// skipped.
        /// </summary>
        public IEnumerator PlayStackActionAsync(Card activeCard, List<CardAction> stackActions)
        {
            _endOfTurnAction = null;

            for (int i = 0; i < stackActions.Count; i++)
            {
                CardAction cardAction = stackActions[i];

                Log("<b>" + CurrentPlayer.Name + "</b> play action " + cardAction.GetType().Name);

                DiscardCard discardCard = cardAction as DiscardCard;
                DrawCard drawCard = cardAction as DrawCard;
                StealCard stealCard = cardAction as StealCard;
                TargetLoseLife targetLoseLife = cardAction as TargetLoseLife;
                TargetGainLife targetGainLife = cardAction as TargetGainLife;
                LoopOnActions loopOnActions = cardAction as LoopOnActions;
                DrawForAllPlayers drawForAllPlayers = cardAction as DrawForAllPlayers;
                GiveCard giveCard = cardAction as GiveCard;
                GoToJail goToJail = cardAction as GoToJail;
                OutOfJail outOfJail = cardAction as OutOfJail;
                SlotMachine slotMachine = cardAction as SlotMachine;
                Success success = cardAction as Success;
                SpecificCardAction specificCardAction = cardAction as SpecificCardAction;
                EndOfTurn endOfTurn = cardAction as EndOfTurn;

                if (discardCard != null)
                {
                    yield return DiscardCardAction(discardCard, activeCard, stackActions, i);
                }
                else if (drawCard != null)
                {
                    yield return DrawCardAction(drawCard, stackActions, i);
                }
                else if (stealCard != null)
                {
                    yield return StealCardAction(stealCard, stackActions, i);
                }
                else if (targetLoseLife != null)
                {
                    yield return TargetLoseLifeAction(targetLoseLife, stackActions, i);
                }
                else if (targetGainLife != null)
                {
                    yield return TargetGainLifeAction(targetGainLife, stackActions, i);
                }
                else if (slotMachine != null)
                {
                    yield return SlotMachineAction(slotMachine, activeCard, stackActions, i);
                }
                else if (loopOnActions != null)
                {
                    // The current card's action list is queued again right after this entry, so
                    // the sequence repeats for as long as it keeps reaching a LoopOnActions entry.
                    stackActions.InsertRange(i + 1, UnstackCardAction( new List<Card>() { CurrentCard } ));
                }
                else if (drawForAllPlayers != null)
                {
                    yield return DrawForAllPlayersAction(drawForAllPlayers, stackActions, i);
                }
                else if (giveCard != null)
                {
                    yield return GiveCardAction(giveCard, stackActions, i);
                }
                else if (goToJail != null)
                {
                    // The jail event is recorded before the view shows the jail on TargetPlayer,
                    // which must be set at this point.
                    CreateEventJailMovement(TargetPlayer.Index, JailEvent.JailMovementType.Jail);
                    yield return ShowJail(TargetPlayer.Index);
                }
                else if (outOfJail != null)
                {
                    // Leaving jail applies to TargetPlayer when one is set, otherwise to the
                    // current player.
                    int targetIndex = TargetPlayer?.Index ?? CurrentPlayer.Index;
                    CreateEventJailMovement(targetIndex, JailEvent.JailMovementType.OutOfJail);
                    yield return HideJail(targetIndex);
                }
                else if (success != null)
                {
                    // The action object itself is yielded, so the caller's enumerator Current
                    // becomes the Success instance; TargetLoseLifeAction checks for it to count a
                    // defence.
                    yield return success;
                }
                else if (specificCardAction != null)
                {
                    yield return specificCardAction.Action.ApplyCardAction(CurrentPlayer);
                }
                else if (endOfTurn != null)
                {
                    // The EndOfTurn action is not run here; the coroutine is stored and ResumeCard
                    // runs it after recording the end of action.
                    _endOfTurnAction = EndOfTurn(discardExcessCards: endOfTurn.DiscardExcessCards);
                    State = BangStates.EndOfTurn;
                }

                // all cardAction in queue must be run before HideCarouselSelection
                if (State == BangStates.EndOfTurn) yield break;
            }
        }

        /// <summary>
        /// If other players must act on this discard, the turn ends with this action so that
        /// EndOfTurn can queue them as respondents.
        /// </summary>
        private IEnumerator DiscardCardAction(DiscardCard discardCard, Card activeCard, List<CardAction> stackActions,
            int index)
        {
            if (discardCard.WaitingInteractionOtherPlayer(CurrentPlayer))
            {
                _endOfTurnAction = EndOfTurn(discardCard);
                State = BangStates.EndOfTurn;
                yield break;
            }

            // Discarding the active card itself queues that card's WhenCardRemoved actions, taken
            // only when the card's zone reads as Reserve.
            if (discardCard.Which == DiscardCardType.This)
            {
                CreateEventDiscardCard(activeCard, CurrentPlayer.Index);
                yield return MoveCardToDiscard(activeCard, false);

                stackActions.InsertRange(index + 1,
                    UnstackCardAction<WhenCardRemoved>(new List<Card> { activeCard }, CardZone.Reserve));
            }
            else
            {
                // The chosen target picks from its own cards; the texts switch to the own-game
                // wording when that target is the current seat.
                int targetPlayerId = GetCurrentTargetPlayer(discardCard);

                string turnInformation = ScriptLocalization.Game.DISCARD_FROM_TARGET_PLAYER;
                string messageNoCards = ScriptLocalization.Game.NO_CARD_TO_DISCARD_FROM_TARGET_PLAYER;

                if (targetPlayerId == CurrentPlayerSeat.LocalId)
                {
                    turnInformation = ScriptLocalization.Game.DISCARD_FROM_YOUR_GAME;
                    messageNoCards = ScriptLocalization.Game.NO_CARD_TO_DISCARD;
                }

                IEnumerator<YieldUserInteraction> chooseCardToDiscard = SelectCardsToDiscardAsync(
                    targetPlayerId, targetPlayerId == CurrentPlayerSeat.LocalId, discardCard.IsMandatory, discardCard, CardContext.Discard,
                    turnInformation, messageNoCards);

                yield return chooseCardToDiscard;

                if (chooseCardToDiscard.Current.SelectedCards.Count > 0)
                {
                    // add an action if the discard was successful
                    CreateEventDiscardCards(chooseCardToDiscard.Current.SelectedCards, targetPlayerId);
                    stackActions.InsertRange(index + 1, discardCard.IfCanDiscard);
                }
                else
                {
                    // add an action if the discard fails
                    stackActions.InsertRange(index + 1, discardCard.IfCantDiscard);
                }

                // The cards are moved to the centre of the table when the discarding player is not
                // the main player.
                bool moveCardToCenterTable = !CurrentPlayer.IsMainPlayer;
                yield return SelectCardAndHideCarousel(chooseCardToDiscard.Current.SelectedCards, CardZone.Discard, CurrentPlayer,
                    true, moveCardToCenterTable, true, stackActions);

                // A voluntary discard made outside the main player's turn can trigger the
                // out-of-turn play ability.
                if (chooseCardToDiscard.Current.SelectedCards.Count > 0 && !CurrentPlayer.IsMainPlayer && !discardCard.IsMandatory)
                {
                    IWhenPlayCardOutOfTurn whenPlayCard = CurrentPlayer.GetAbility<IWhenPlayCardOutOfTurn>();
                    yield return whenPlayCard?.ApplyAbility(CurrentPlayer, CurrentCard);
                } 
            }
        }

        /// <summary>
        /// If other players must draw, the turn ends with this action. Otherwise Quantity random
        /// cards from the draw pile are offered, and a bot picks through AI while a human picks in
        /// the carousel with the selection required.
        /// </summary>
        private IEnumerator DrawCardAction(DrawCard drawCard, List<CardAction> stackActions, int index)
        {
            if (drawCard.WaitingInteractionOtherPlayer(CurrentPlayer))
            {
                _endOfTurnAction = EndOfTurn(drawCard);
                State = BangStates.EndOfTurn;
                yield break;
            }

            List<Card> cardsToDraw = GetNextRandomCards(drawCard.Quantity, CardZone.Draw);

            IEnumerator<YieldUserInteraction> userInteraction;
            if (CurrentPlayer.IsBot)
            {
                // play AI
                userInteraction = AIManager.Instance.DrawCard(CurrentPlayer.Index, cardsToDraw, drawCard.Quantity);
            }
            else
            {
                userInteraction = GameViewManager.GameView.ShowLargeCarousel(cardsToDraw, drawCard.Quantity, true,
                    SelectionMode.Draw, ScriptLocalization.Game.DRAW_CARD);
            }

            yield return userInteraction;

            // The event records the indexes of the selected cards, so replays of the log draw the
            // same cards.
            CreateEventDrawCards(CurrentPlayer.Index, drawCard.Quantity, userInteraction.Current.SelectedCards);
            yield return SelectCardAndHideCarousel(userInteraction.Current.SelectedCards, CardZone.Hand, CurrentPlayer, false,
                false, true, stackActions);
            
            if (CurrentPlayer.IsBot)
                GameViewManager.GameView.RefreshBoard();
        }

        /// <summary>
        /// Offers the cards in TargetPlayer's chosen zone and takes one; TargetPlayer must be set.
        /// With no selection the carousel is only hidden and nothing moves.
        /// </summary>
        private IEnumerator StealCardAction(StealCard stealCard, List<CardAction> stackActions, int index)
        {
            List<Card> selectionCardList = GetPlayerCards(TargetPlayer.Index, stealCard.CardZone,
                TypeCard.All, CardContext.Steal);

            IEnumerator<YieldUserInteraction> userInteraction;
            if (CurrentPlayer.IsBot)
            {
                // play AI
                userInteraction = AIManager.Instance.DiscardOrStealCard(TargetPlayer.Index, false, stealCard,
                    selectionCardList, 1);
            }
            else
            {
                userInteraction = GameViewManager.GameView.ShowLargeCarousel(selectionCardList, 1, true,
                    SelectionMode.Steal, ScriptLocalization.Game.SELECT_A_CARD_TO_STEAL);
            }

            yield return userInteraction;

            if (userInteraction.Current.SelectedCards.Count > 0)
            {
                yield return StealCard(TargetPlayer, CurrentPlayer,
                    userInteraction.Current.SelectedCards.First(), stackActions);
            }
            else
            {
                yield return GameViewManager.GameView.HideLargeCarousel();
            }
        }

        /// <summary>
        /// Decides between a defence and a direct hit. While PlayingCard, an avoidable hit either
        /// ends the turn so the target can respond, or is defended now when no one else has to act.
        /// In ReactionTurn an avoidable hit is defended by the current, reacting player. Any other
        /// case, including an avoidable hit during MainTurn, is a direct hit, since hitted starts
        /// true.
        /// </summary>
        private IEnumerator TargetLoseLifeAction(TargetLoseLife targetLoseLife, List<CardAction> stackActions, int index)
        {
            bool waitingInteractionOtherPlayer = false;
            bool attacked = false;
            bool hitted = true;

            if (State == BangStates.PlayingCard && targetLoseLife.CanBeAvoid &&
                targetLoseLife.WaitingInteractionOtherPlayer(CurrentPlayer))
            {
                waitingInteractionOtherPlayer = true;
            }
            else if (State == BangStates.PlayingCard && targetLoseLife.CanBeAvoid &&
                     !targetLoseLife.WaitingInteractionOtherPlayer(CurrentPlayer))
            {
                attacked = true;
            }
            else if (State == BangStates.ReactionTurn && targetLoseLife.CanBeAvoid)
            {
                attacked = true;
            }
            else if (!targetLoseLife.CanBeAvoid)
            {
                hitted = true;
            }

            if (waitingInteractionOtherPlayer)
            {
                _endOfTurnAction = EndOfTurn(targetLoseLife);
                State = BangStates.EndOfTurn;
                yield break;
            }


            if (attacked)
            {
                // One defence is needed, two when MainPlayer, the side named as killer in the log
                // below, has the INeedTwoCounterAttack ability and the card is the Bang data card.
                // Example: 2 needed, a successful IWhenAttacked ability leaves 1, and a successful
                // BeforeCounterAttack card leaves 0, so no card is asked for.
                int countCounterAttackNeeded = 1;
                if (MainPlayer.GetAbility<INeedTwoCounterAttack>() != null &&
                    CurrentCard.DataCard == DataManager.Instance.BangDataCard)
                {
                    countCounterAttackNeeded++;
                    yield return MainPlayer.DataCharacter.Behaviour.ShowAbilityEffect(MainPlayer, false);
                }

                if (targetLoseLife.IsAnimationHit)
                {
                    yield return BeginShoot(MainPlayer.Index);
                }
                else
                {
                    yield return PlayAnimation(MainPlayer.Index, PlayerAnimation.Aggressive);
                }
                
                IWhenAttacked whenAttacked = CurrentPlayer.GetAbility<IWhenAttacked>();

                if (whenAttacked != null && CurrentCard.DataCard == whenAttacked.CardAttack)
                {
                    IEnumerator enm  = whenAttacked.ApplyAbility(CurrentPlayer);
                    yield return enm;
                    // The ability yields a bool last; true counts as one defence.
                    if ((bool)enm.Current)
                    {
                        countCounterAttackNeeded--;
                    }
                }

                // Permanent cards in the current player's reserve with a BeforeCounterAttack
                // behaviour are tried in order, each only while a defence is still needed.
                List<Card> playedBeforeCounterAttackCards = GetPlayerCards(CurrentPlayer.Index, CardZone.Reserve, TypeCard.Permanent, CardContext.Immediate)
                    .FindAll(c => c.Is<BeforeCounterAttack>());

                foreach (Card beforeCounterAttackCard in playedBeforeCounterAttackCards)
                {
                    if (countCounterAttackNeeded > 0)
                    {
                        IEnumerator enm = PlayStackActionAsync(beforeCounterAttackCard, new List<CardAction>(beforeCounterAttackCard.GetBehaviourOfType<BeforeCounterAttack>().ConditionalActions));
                        yield return enm;

                        // Success here means the nested run ended by yielding a Success action.
                        if (enm.Current is Success)
                        {
                            countCounterAttackNeeded--;
                        }
                    }
                }

                if (countCounterAttackNeeded == 0)
                {
                    hitted = false;
                }
                else
                {
                    // Asks the defender to pick exactly the remaining number of counter-attack
                    // cards from any zone, without making the choice mandatory; a failure message
                    // is shown when too few exist.
                    IEnumerator<YieldUserInteraction> chooseCounterAttack = SelectCardsToDiscardAsync(
                        CurrentPlayer.Index, true, false,
                        new DiscardCard(CardZone.All, DiscardCardType.CounterAttack, countCounterAttackNeeded),
                        CardContext.CounterAttack,
                        ScriptLocalization.Game.SELECT_COUNTER_ATTACK, ScriptLocalization.Game.NOT_ENOUGH_COUNTER_ATTACK);

                    yield return chooseCounterAttack;

                    // A partial selection counts as no defence, and the hit goes through.
                    if (chooseCounterAttack.Current.SelectedCards.Count == countCounterAttackNeeded)
                    {
                        CreateEventDiscardCards(chooseCounterAttack.Current.SelectedCards, CurrentPlayer.Index);
                        yield return SelectCardAndHideCarousel(chooseCounterAttack.Current.SelectedCards,
                            CardZone.Discard, CurrentPlayer, true, true, true, stackActions);

                        for (int j = 0; j < chooseCounterAttack.Current.SelectedCards.Count; j++)
                        {
                            // Lowers each selected card's Index by its position in the list, e.g.
                            // indexes 3 and 5 become 3 and 4, as if the earlier ones were already
                            // gone.
                            chooseCounterAttack.Current.SelectedCards[j].Index -= j;

                            // Each card used outside the main player's turn can trigger the
                            // out-of-turn play ability once.
                            if (!CurrentPlayer.IsMainPlayer)
                            {
                                IWhenPlayCardOutOfTurn whenPlayCard = CurrentPlayer.GetAbility<IWhenPlayCardOutOfTurn>();
                                yield return whenPlayCard?.ApplyAbility(CurrentPlayer, CurrentCard);
                            }
                        }
                        
                        // A card used as something else through ReplacementDataCard shows the
                        // current player's ability effect.
                        if ( chooseCounterAttack.Current.SelectedCards.Exists(c =>  c.ReplacementDataCard != null))
                        {
                            yield return CurrentPlayer.DataCharacter.Behaviour.ShowAbilityEffect(CurrentPlayer, false);
                        }
                        
                        hitted = false;
                        // The actions of the counter-attack cards themselves are queued right
                        // after this one.
                        stackActions.InsertRange(index + 1, UnstackCardAction(chooseCounterAttack.Current.SelectedCards));
                    }
                }
            }

            if (hitted)
            {
                int targetPlayerId = GetCurrentTargetPlayer(targetLoseLife);
                CreateEventPlayerChangeLife(targetPlayerId, -targetLoseLife.Quantity);

                // Refreshing recomputes TargetPlayer from the engine, so the checks below see the
                // life after the change.
                RefreshPlayers();

                if (TargetPlayer.IsLocalPlayer)
                {
                    yield return GameViewManager.GameView.HideLargeCarousel(null, null, true);
                }
                
                if (!TargetPlayer.IsMainPlayer)
                { 
                    if (attacked && targetLoseLife.IsAnimationHit)
                    {
                        yield return EndShoot(TargetPlayer.Index, false);
                    }
                    else if (!attacked)  //"demolition CampBell" 
                    {
                        yield return PlayAnimation(MainPlayer.Index, PlayerAnimation.Aggressive);
                    }
                }
                
                // The life change is animated after the shooting or aggressive animation above and
                // before the success animation below.
                yield return ChangeLife(targetPlayerId, -targetLoseLife.Quantity, targetLoseLife.IsAnimationHit);

                if (!TargetPlayer.IsMainPlayer)
                {
                    yield return PlayAnimation(MainPlayer.Index, PlayerAnimation.Success);
                }
                
                // BeforeDeath cards in the target's hand are played onto the target one at a time
                // while it is dead. After each play, the others' indexes drop by one (an index of
                // 4 becomes 3), and TargetPlayer is reread because its life may have changed.
                var cardsTargetPlayer = GetPlayerCards(targetPlayerId, CardZone.Hand, TypeCard.All, CardContext.CounterAttack);
                
                cardsTargetPlayer = cardsTargetPlayer.FindAll(c => c.Is<BeforeDeath>() && c.IsAvailable);

                while (TargetPlayer.IsDead && cardsTargetPlayer?.Count > 0)
                {
                    Card cardBeforeDeath = cardsTargetPlayer.First();
                    yield return PutCard(cardBeforeDeath, TargetPlayer.Index);
                    cardsTargetPlayer.Remove(cardBeforeDeath);
                    cardsTargetPlayer.ForEach(c => c.Index--);

                    TargetPlayer = GetPlayer(targetPlayerId);
                }

                // The death sequence runs in this order: kill animation, game-over check, death
                // abilities of the survivors, then all of the dead player's cards are discarded.
                if (TargetPlayer.IsDead)
                {
                    GameViewManager.GameView.RefreshBoard();

                    Log("<b>" + TargetPlayer.Name + "</b> was killed by <b>" + MainPlayer.Name + "</b>");

                    yield return KillPlayer(targetPlayerId);

                    yield return CheckGameOver();

                    yield return WhenPlayerDieAbilities(TargetPlayer);

                    var discardCards = GetPlayerCards(TargetPlayer.Index, CardZone.All);
                    CreateEventDiscardCards(discardCards, TargetPlayer.Index);
                    yield return MoveCardsToDiscard(discardCards, true);
                }
                else
                {
                    // The hit ability runs once per life point lost. OnlyIfNotMainPlayer skips it
                    // when the current player is the main player; the non-short-circuit & gives
                    // the same result as && for these bools.
                    IWhenHitted whenHitted = TargetPlayer.GetAbility<IWhenHitted>();
                    if (whenHitted != null && !(whenHitted.OnlyIfNotMainPlayer & CurrentPlayer.IsMainPlayer))
                    {
                        for (int i = 0; i < targetLoseLife.Quantity; i++)
                        {
                            yield return whenHitted.ApplyAbility(TargetPlayer, MainPlayer);
                        }
                    }
                }

                // A main player who dies ends its turn; EndOfTurn itself skips the excess-card
                // discard for a dead player.
                if (TargetPlayer.IsDead && TargetPlayer.IsMainPlayer)
                {
                    _endOfTurnAction = EndOfTurn(discardExcessCards: true);
                    State = BangStates.EndOfTurn;
                }
            }
            else
            {
                // On a successful defence the shot ends as a miss on the defender and the attacker
                // plays its fail animation.
                if (targetLoseLife.IsAnimationHit)
                {
                    yield return EndShoot(CurrentPlayer.Index, true);
                }

                yield return PlayAnimation(CurrentPlayer.Index, PlayerAnimation.Missed);
                yield return PlayAnimation(MainPlayer.Index, PlayerAnimation.Fail);
            }
        }

        /// <summary>
        /// Applies the heal to each player returned by GetTargetPlayer, recording an event per
        /// player before its animation.
        /// </summary>
        private IEnumerator TargetGainLifeAction(TargetGainLife targetGainLife, List<CardAction> stackActions,
            int index)
        {
            var players = GetPlayers();

            foreach (var targetPlayerId in GetTargetPlayer(targetGainLife))
            {
                var targetPlayer = players.Find(p => p.Index == targetPlayerId);
                // A dead player still gains life when it is the current player
                bool isDeadCurrentPlayer = CurrentPlayer == targetPlayer && targetPlayer.IsDead;

                if (!targetPlayer.IsDead || isDeadCurrentPlayer)
                {
                    CreateEventPlayerChangeLife(targetPlayerId, targetGainLife.Quantity);
                    yield return ChangeLife(targetPlayerId, targetGainLife.Quantity, true);
                }
            }
        }

        /// <summary>
        /// A character ability may replace the draw and yields a bool last for success. Otherwise
        /// the next random card is revealed, and it succeeds when any ValuesSuccess entry has the
        /// same Value and a point range that contains the card's point (Min 2, Max 9: point 5
        /// passes, point 10 fails).
        /// </summary>
        private IEnumerator SlotMachineAction(SlotMachine slotMachine, Card activeCard, List<CardAction> stackActions,
            int index)
        {
            bool isSuccess = false;

            IWhenSlotMachine iWhenSlotMachine = CurrentPlayer.GetAbility<IWhenSlotMachine>();
            if (iWhenSlotMachine != null)
            {
                IEnumerator yieldSlotMachine =
                    iWhenSlotMachine.ApplyAbility(CurrentPlayer, activeCard, slotMachine.ValuesSuccess);
                yield return yieldSlotMachine;
                isSuccess = (bool)yieldSlotMachine.Current;
            }
            else
            {
                yield return ShowSlotMachine(activeCard);

                Card pickedCard = GetNextRandomCard();
                CreateEventDrawCardSlotMachine(CurrentPlayer.Index);

                isSuccess = slotMachine.ValuesSuccess
                    .Exists(v => v.Value == pickedCard.Value && v.MinimumPoint <= pickedCard.Point &&
                                 v.MaximumPoint >= pickedCard.Point);
                yield return ShowCardSlotMachine(pickedCard, isSuccess);
            }

            // The drawn card is not moved to the player when the chosen branch will give or
            // discard it.
            bool moveCardToPlayer = true;
            if (isSuccess && slotMachine.ActionsSuccess.Exists(a => a is GiveCard || a is DiscardCard) ||
                !isSuccess && slotMachine.ActionsFailure.Exists(a => a is GiveCard || a is DiscardCard))
            {
                moveCardToPlayer = false;
            }

            yield return HideSlotMachine(moveCardToPlayer);

            // add an action if the card is drawn successfully
            if (isSuccess)
            {
                // The branch's actions run right after the slot machine action.
                stackActions.InsertRange(index + 1, slotMachine.ActionsSuccess);
            }
            else
            {
                stackActions.InsertRange(index + 1, slotMachine.ActionsFailure);
            }
        }


        /// <summary>
        /// The player who plays the card reveals one card per living player; each later player
        /// picks from what remains. A bot picks through AI, a human in the carousel, one card each.
        /// </summary>
        private IEnumerator DrawForAllPlayersAction(DrawForAllPlayers drawForAllPlayers, List<CardAction> stackActions,
            int index)
        {
            List<Card> cardsToDraw = null;

            if (CurrentPlayer.IsMainPlayer)
            {
                cardsToDraw = GetNextRandomCards(GetPlayers().FindAll(p => !p.IsDead).Count); // # of players
            }
            else
            {
                cardsToDraw = GetRemainingDrawForAllCards();
            }

            IEnumerator<YieldUserInteraction> userInteraction;
            if (CurrentPlayer.IsBot)
            {
                // play AI
                userInteraction = AIManager.Instance.DrawCard(CurrentPlayer.Index, cardsToDraw, 1);
            }
            else
            {
                userInteraction = GameViewManager.GameView.ShowLargeCarousel(cardsToDraw, 1, true,
                    SelectionMode.Draw, ScriptLocalization.Game.DRAW_CARD);
            }

            yield return userInteraction;

            // The picked card is tagged with the picking player before the event records its
            // index.
            userInteraction.Current.SelectedCards.First().PlayerIndex = CurrentPlayer.Index;

            CreateEventDrawForAll(userInteraction.Current.SelectedCards.First().Index, CurrentPlayer.IsMainPlayer);
            yield return SelectCardAndHideCarousel(userInteraction.Current.SelectedCards, CardZone.Hand, CurrentPlayer,
                true, true, true, stackActions);

            // After picking, the main player ends its turn with this action, so EndOfTurn queues
            // the other targets to pick in turn.
            if (CurrentPlayer.IsMainPlayer)
            {
                _endOfTurnAction = EndOfTurn(drawForAllPlayers);
                State = BangStates.EndOfTurn;
                yield break;
            }
        }

        /// <summary>
        /// Moves the current card into the resolved target's reserve, recording the event before
        /// the animation.
        /// </summary>
        private IEnumerator GiveCardAction(GiveCard cardAction, List<CardAction> stackActions, int index)
        {
            int targetPlayerIndex = GetCurrentTargetPlayer(cardAction);

            CreateEventGiveCard(CurrentCard, CardZone.Reserve, targetPlayerIndex);
            yield return MoveCardToReserve(CurrentCard, targetPlayerIndex);
        }

        /// <summary>
        /// Takes, for each card, the first behaviour that implements IBehaviourCardActions, from
        /// any zone.
        /// </summary>
        private List<CardAction> UnstackCardAction(List<Card> cards)
        {
            return UnstackCardAction<IBehaviourCardActions>(cards, CardZone.All);
        }

        /// <summary>
        /// Concatenates, in card order, the actions of each card's behaviour of type T that
        /// implements IBehaviourCardActions, only for cards whose current zone matches cardZone (or
        /// any zone for All). Cards without such a behaviour add nothing, so the result can be
        /// empty.
        /// </summary>
        private List<CardAction> UnstackCardAction<T>(List<Card> cards, CardZone cardZone) where T : class
        {
            List<CardAction> stackActions = new List<CardAction>();

            foreach (Card card in cards)
            {
                IBehaviourCardActions behaviourCardActions = card.DataCard.GetBehaviourOfType<T>() as IBehaviourCardActions;

                if (behaviourCardActions != null)
                {
                    if (card.Zone == cardZone || cardZone == CardZone.All)
                    {
                        stackActions.AddRange(behaviourCardActions.Actions);
                    }
                }
            }

            return stackActions;
        }

        /// <summary>
        /// Used in the play-back path, where this seat's last TurnEndedEvent exists and lists the
        /// players who were asked to respond. Each of them now dead counts as killed by this play:
        /// a Sheriff killing the Deputy discards all own cards, and killing an Outlaw draws 3
        /// cards, per Outlaw killed.
        /// </summary>
        private IEnumerator CheckMurderPenalty()
        {
            TurnEndedEvent turnEnded =
                GameState.Events.FindLast(e => e is TurnEndedEvent && e.PlayerLocalID == CurrentPlayerSeat.LocalId) as
                    TurnEndedEvent;

            List<Player> players = GetPlayers();
            foreach (var player in players)
            {
                if (player.IsDead && Array.Exists(turnEnded.NeedResponseOfOtherPlayers,
                        id => player.Index == id)) // player killed me and React
                {
                    // Case 1 : murder the deputy and start penality
                    if (MainPlayer.Role == PlayerRole.Sheriff && player.Role == PlayerRole.DeputySheriff)
                    {
                        if (!MainPlayer.IsBot)
                        {
                            yield return GameViewManager.GameView.ShowMessage(
                                ScriptLocalization.Game.SHERIFF_KILLED_DEPUTY, MessageType.Information);
                        }

                        var discardCards = GetPlayerCards(MainPlayer.Index, CardZone.All);
                        CreateEventDiscardCards(discardCards, MainPlayer.Index);
                        yield return MoveCardsToDiscard(discardCards, true);
                    }
                    //  Case 2 : killing the Outlaw draws 3 cards
                    else if (player.Role == PlayerRole.Outlaw)
                    {
                        if (!MainPlayer.IsBot)
                        {
                            yield return GameViewManager.GameView.ShowMessage(ScriptLocalization.Game.YOU_KILLED_OUTLAW,
                                MessageType.Information);
                        }

                        CreateEventDrawCards(MainPlayer.Index, 3);
                        yield return DistributeCards(3, MainPlayer.Index);
                        GameViewManager.GameView.RefreshBoard();
                    }
                }
            }
        }

        /// <summary>
        /// Tests the outcomes in order and takes the first that matches. Example: Sheriff dead with
        /// others still alive gives Outlaw; only Sheriff and Deputy alive gives SheriffAndDeputy; a
        /// single surviving Renegade gives Renegade.
        /// </summary>
        private IEnumerator CheckGameOver()
        {
            List<Player> players = GetPlayers();
            List<Player> alivePlayers = players.FindAll(p => !p.IsDead);

            bool isSheriffAlive =
                players.Exists(p => p.Role == PlayerRole.Sheriff && !p.IsDead);
            bool win2Alive = !alivePlayers.Exists(p => p.Role != PlayerRole.Renegade);
            bool win3Alive = !alivePlayers.Exists(p => p.Role == PlayerRole.Outlaw || p.Role == PlayerRole.Renegade);

            GameOverType? gameOverType = null;

            if (win2Alive)
            {
                if (alivePlayers.Count == 2)
                {
                    gameOverType = GameOverType.Outlaw;
                }
                else
                {
                    gameOverType = GameOverType.Renegade;
                }
            }
            else if (!isSheriffAlive)
            {
                gameOverType = GameOverType.Outlaw;
            }
            else if (win3Alive)
            {
                gameOverType = GameOverType.SheriffAndDeputy;
            }

            if (gameOverType != null)
            {
                // Only the GameOverEvent is recorded here; SetGameOutcome shows it once
                // UpdateNextPlayer finds that event.
                GameOver((GameOverType)gameOverType);
                yield return new YieldUserInteraction();
            }
        }

        /// <summary>
        /// Rebuilds the NextPlayers queue, works out whether the ending player waits for responses,
        /// records a TurnEndedEvent and hands control to NextPlayer unless the game has reached its
        /// outcome.
        /// </summary>
        public IEnumerator EndOfTurn(CardAction currentCardAction = null, bool discardExcessCards = true)
        {
            int needResponseFromPlayer = -1;
            int responseToActionId = -1;
            List<int> needResponseOfOtherPlayers = null;

            List<int> nextPlayers = new List<int>();

            yield return WhenNoMoreCardInHand();

            // nextPlayers is initialized and reordered per target
            if (currentCardAction != null)
            {
                // Example with 4 seats: main player 2 and queue [2, 3, 4, 1], with an action aimed
                // at all players except main. The targets are [3, 4, 1], giving [3, 4, 1, 2, 3, 4,
                // 1]; the repeated ids 3, 4 and 1 then become the players asked to respond, with
                // player 2 waiting. A non-main current player drops itself from the head first,
                // since its reaction is done.
                nextPlayers.AddRange(GameState.NextPlayers);
                if (!CurrentPlayer.IsMainPlayer)
                {
                    nextPlayers.RemoveAt(0);
                }
                
                nextPlayers.InsertRange(0, GetTargetPlayer(currentCardAction).ToArray());
            }
            else // if no cardAction, the turn is over   
            {
                // The head is moved to the back only when it appears once, then removed: [2, 3, 4,
                // 1] becomes [3, 4, 1, 2]. A head that also appears later is simply removed.
                nextPlayers.AddRange(GameState.NextPlayers);
                if (GameState.NextPlayers.FindAll(n => n == nextPlayers[0]).Count == 1)
                {
                    nextPlayers.Add(nextPlayers[0]);
                }

                nextPlayers.RemoveAt(0);
            }

            // nextPlayers define if the active player needs a response to another one
            if (nextPlayers.FindDuplicates().Count > 0)
            {
                // The waiting player is the main player, and the players asked to respond are the
                // ids found more than once in the queue.
                needResponseFromPlayer = MainPlayer.Index;
                needResponseOfOtherPlayers = nextPlayers.FindDuplicates();

                if (currentCardAction != null)
                {
                    // The action id comes from the action that ended the turn, or is carried over
                    // from the latest TurnEndedEvent, so a reaction chain keeps pointing at the
                    // same action.
                    responseToActionId = currentCardAction.IndexAction;
                }
                else
                {
                    TurnEndedEvent lastTurnEndedEvent =
                        GameState.Events.FindLast(e => e is TurnEndedEvent) as TurnEndedEvent;
                    if (lastTurnEndedEvent != null)
                    {
                        responseToActionId = lastTurnEndedEvent.ResponseToActionId;
                    }
                }
            }

            // cleanup : remove duplicates and players that are dead
            for (int i = 0; i < nextPlayers.Count - 1; i++)
            {
                // Only directly adjacent repeats are merged: [3, 3, 4] becomes [3, 4].
                if (nextPlayers[i] == nextPlayers[i + 1]) nextPlayers.RemoveAt(i);
            }

            List<Player> players = GetPlayers();
            // Every queued id must match a player, since IsDead is read from Find's result; dead
            // players leave both lists.
            nextPlayers.RemoveAll(pi => players.Find(ps => ps.Index == pi).IsDead);
            if (needResponseOfOtherPlayers != null)
            {
                needResponseOfOtherPlayers.RemoveAll(pi => players.Find(ps => ps.Index == pi).IsDead);
            }

            if (State != BangStates.GameOutcome) State = BangStates.WaitingOtherPlayers;

            // Excess cards are discarded only at a real turn end, with no action pending, by a
            // living main player who asked for it.
            if (currentCardAction == null && CurrentPlayer.IsMainPlayer && !GetPlayer(CurrentPlayer.Index).IsDead &&
                discardExcessCards)
            {
                yield return DiscardExcessCards();
            }

            // The new queue is stored before the event and before NextPlayer, so the next seat is
            // read from it.
            GameState.NextPlayers = nextPlayers;
            CreateEventTurnEnded(needResponseFromPlayer, responseToActionId, needResponseOfOtherPlayers?.ToArray());

            if (State != BangStates.GameOutcome) NextPlayer();
        }

        /// <summary>
        /// Walks the seats starting at the current player and going round the table with 1-based
        /// ids: 4 seats and current 3 give (3 + i) % 4 = 3, 0, 1, 2, where 0 becomes 4. Each seat
        /// is kept according to the action's To target. The action must implement ICardActionTo,
        /// and the NextPlayer target compares against the second queue entry.
        /// </summary>
        private List<int> GetTargetPlayer(CardAction cardAction)
        {
            List<int> nextPlayers = new List<int>();

            ICardActionTo cardActionTo = cardAction as ICardActionTo;

            // Reorder existing players
            for (int i = 0; i < GameState.PlayerSeats.Count; i++)
            {
                int playerId = (CurrentPlayer.Index + i) % GameState.PlayerSeats.Count;
                if (playerId == 0) playerId = GameState.PlayerSeats.Count;

                if (cardActionTo.To == Target.AllPlayers)
                {
                    nextPlayers.Add(playerId);
                }
                else if (cardActionTo.To == Target.AllPlayersExceptMain && playerId != MainPlayer.Index)
                {
                    nextPlayers.Add(playerId);
                }
                else if (cardActionTo.To == Target.CurrentPlayer && playerId == CurrentPlayer.Index)
                {
                    nextPlayers.Add(playerId);
                }
                else if (cardActionTo.To == Target.NextPlayer && playerId == GameState.NextPlayers[1])
                {
                    nextPlayers.Add(playerId);
                }
                else if (cardActionTo.To == Target.TargetPlayer && playerId == TargetPlayer?.Index)
                {
                    nextPlayers.Add(playerId);
                }
                else if (cardActionTo.To == Target.MainPlayer && playerId == MainPlayer.Index)
                {
                    nextPlayers.Add(playerId);
                }
            }

            return nextPlayers;
        }

        /// <summary>
        /// Uses the first target found, except that an action aimed at all players but the main one
        /// resolves to the current, reacting player when it is not the main player. A list with no
        /// target makes First throw.
        /// </summary>
        private int GetCurrentTargetPlayer(CardAction cardAction)
        {
            var playersTurn = GetTargetPlayer(cardAction);
            if ((cardAction as ICardActionTo).To == Target.AllPlayersExceptMain && !CurrentPlayer.IsMainPlayer)
                return CurrentPlayer.Index;
            return playersTurn.First();
        }

        /// <summary>
        /// Records the steal, then moves the card into the receiving player's hand through the
        /// centre of the table; any removal actions of the card are queued on stackActions.
        /// </summary>
        public IEnumerator StealCard(Player fromPlayer, Player toPlayer, Card cardToSteal, List<CardAction> stackActions = null)
        {
            CreateEventStealCard(fromPlayer.Index, toPlayer.Index, cardToSteal);
            yield return SelectCardAndHideCarousel(new List<Card> { cardToSteal }, CardZone.Hand, toPlayer, true,
                false, true, stackActions);
        }

        /// <summary>
        /// Collects and filters the cards that can be discarded, then returns the AI, message or
        /// carousel enumerator without running it; the caller yields it and reads the selection
        /// from its Current.
        /// </summary>
        private IEnumerator<YieldUserInteraction> SelectCardsToDiscardAsync(int targetPlayerLocalId,
            bool isTargetCurrentPlayer, bool isSelectionMandatory,
            DiscardCard discardCard, CardContext cardContext, string turnInformation, string messageNoCards)
        {
            RefreshPlayers();
            GameViewManager.GameView.RefreshBoard();

            List<Card> playerCards = GetPlayerCards(targetPlayerLocalId, discardCard.CardZone,
                TypeCard.All, cardContext);

            if (discardCard.Which == DiscardCardType.CounterAttack)
            {
                // A card counts as a counter-attack when its base card is one and can be played
                // from where it lies (Immediate anywhere, Pending or Permanent only from the
                // reserve), or when its replacement card is a counter-attack.
                Func<DataCard, CardZone, bool> IsPlayable = (dataCard, cardZone) =>
                    dataCard.TypeCard is TypeCard.Immediate ||
                            dataCard.TypeCard is TypeCard.Pending && cardZone == CardZone.Reserve ||
                            dataCard.TypeCard is TypeCard.Permanent && cardZone == CardZone.Reserve;

                playerCards = playerCards
                    .FindAll(c => c.BaseDataCard.Is<CounterAttack>() &&
                                  IsPlayable(c.BaseDataCard, c.Zone) || 
                                  c.ReplacementDataCard?.Is<CounterAttack>() == true );

                // Cards that qualify through their base card have their replacement cleared, so
                // they are used as themselves and not through a character ability.
                playerCards.FindAll(c => c.BaseDataCard.Is<CounterAttack>() == true && (c.BaseDataCard.TypeCard == TypeCard.Immediate || c.Zone == CardZone.Reserve))
                    .ForEach(c => c.ReplacementDataCard = null);
            }
            else if (discardCard.Which == DiscardCardType.Specific)
            {
                // Cards whose base card is the requested one also have their replacement cleared,
                // so they are used as themselves.
                playerCards = playerCards.FindAll(c =>
                    c.BaseDataCard == discardCard.SpecificCardToDiscard ||
                    c.ReplacementDataCard == discardCard.SpecificCardToDiscard);

                playerCards.FindAll(c =>
                    c.BaseDataCard == discardCard.SpecificCardToDiscard).ForEach(c => c.ReplacementDataCard = null);

            }

            // A bot gets the filtered list even when it holds fewer cards than Quantity.
            if (CurrentPlayer.IsBot)
            {
                // play AI
                return AIManager.Instance.DiscardOrStealCard(targetPlayerLocalId, isTargetCurrentPlayer, discardCard,
                    playerCards, discardCard.Quantity);
            }

            // With fewer cards than required, only a message is shown and nothing is selected.
            if (playerCards.Count < discardCard.Quantity)
            {
                return GameViewManager.GameView.ShowMessage(messageNoCards, MessageType.Information);
            }
            else
            {
                SelectionMode selectionMode = SelectionMode.Discard;
                if (cardContext == CardContext.CounterAttack)
                {
                    selectionMode = SelectionMode.LoseLife;
                }

                return GameViewManager.GameView.ShowLargeCarousel(playerCards, discardCard.Quantity,
                    isSelectionMandatory, selectionMode, turnInformation);
            }
        }

        /// <summary>
        /// The hand limit is the player's life, unless an IMaximumCardsInHand ability sets a fixed
        /// count. Example: 6 cards at life 3 means discarding 3; with a limit of 10, none. A
        /// negative count means no discard.
        /// </summary>
        private IEnumerator DiscardExcessCards()
        {
            Player p = GetPlayer(CurrentPlayer.Index);

            if (!p.IsDead)
            {
                List<Card> playerCards = GetPlayerCards(CurrentPlayer.Index, CardZone.Hand);
                int countDiscardNeeded = playerCards.Count - p.Life;

                var maximumCardsInHand = p.GetAbility<IMaximumCardsInHand>(); // Example : Sid 
                // Maximum cards in hand, which may exceed the current life
                if (maximumCardsInHand != null)
                {
                    countDiscardNeeded = Math.Max(0, playerCards.Count - maximumCardsInHand.Count);
                }

                if (countDiscardNeeded > 0)
                {
                    IEnumerator<YieldUserInteraction> chooseCardToDiscard;
                    if (CurrentPlayer.IsBot)
                    {
                        // play AI
                        chooseCardToDiscard =
                            AIManager.Instance.DiscardOrStealCard(CurrentPlayer.Index, true, null, playerCards,
                                countDiscardNeeded);
                    }
                    else
                    {
                        chooseCardToDiscard = GameViewManager.GameView.ShowLargeCarousel(playerCards,
                            countDiscardNeeded, true,
                            SelectionMode.Discard, ScriptLocalization.Game.DISCARD_EXCESS_CARDS);
                    }

                    yield return chooseCardToDiscard;

                    if (chooseCardToDiscard.Current.SelectedCards.Count > 0)
                    {
                        CreateEventDiscardCards(chooseCardToDiscard.Current.SelectedCards, CurrentPlayer.Index);
                    }

                    string cardNames = string.Join(", ",
                        chooseCardToDiscard.Current.SelectedCards.ConvertAll(c => c.DataCard.name)
                            .ToArray());
                    Log("<b>" + CurrentPlayer.Name + "</b> discard <b>" + cardNames + "</b>");

                    // This runs before EndOfTurn stores the new queue, so NextPlayers[1] is the
                    // player who follows in the old queue.
                    bool moveCardToCenterTable =
                        GetPlayer(GameState.NextPlayers[1]).IsLocalPlayer; // next player is local
                    yield return SelectCardAndHideCarousel(chooseCardToDiscard.Current.SelectedCards, CardZone.Discard,
                        CurrentPlayer, true, moveCardToCenterTable, false, null);
                }
            }

            yield return null;
        }

        /// <summary>
        /// Once the given player is dead, each living player's death-triggered ability runs in
        /// player order.
        /// </summary>
        private IEnumerator WhenPlayerDieAbilities(Player deadPlayer)
        {
            if (deadPlayer.IsDead)
            {
                var players = GetPlayers();
                foreach (var p in players)
                {
                    if (!p.IsDead)
                    {
                        var whenPlayerDie = p.GetAbility<IWhenPlayerDie>();
                        yield return whenPlayerDie?.ApplyAbility(p, deadPlayer);
                    }
                }
            }

            yield return null;
        }

        /// <summary>
        /// Each living player with an empty-hand ability and no card in hand triggers it; EndOfTurn
        /// and PutCard both call this.
        /// </summary>
        private IEnumerator WhenNoMoreCardInHand()
        {
            var players = GetPlayers();
            foreach (var p in players)
            {
                if (!p.IsDead)
                {
                    var whenNoMoreCardInHand = p.GetAbility<IWhenNoMoreCardInHand>();
                    if (whenNoMoreCardInHand != null && GetPlayerCards(p.Index, CardZone.Hand).Count == 0)
                    {
                        yield return whenNoMoreCardInHand.ApplyAbility(p);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selected cards to their zone, animating through the large carousel when the
        /// recipient is local and it is open, then handles the cards' WhenCardRemoved actions.
        /// </summary>
        public virtual IEnumerator SelectCardAndHideCarousel(List<Card> selectedCards, CardZone toCardZone, Player toPlayer,
            bool moveCardToCenterTable, bool hideMiniCarousel, bool refreshBoard, List<CardAction> stackActions = null)
        {
            if (toPlayer.IsLocalPlayer)
            {
                if (GameViewManager.GameView.IsLargeCarouselVisible())
                {
                    yield return GameViewManager.GameView.HideLargeCarousel(selectedCards, toCardZone,
                        hideMiniCarousel, refreshBoard);
                }
                else
                {
                    yield return MoveCardsToHand(selectedCards, toPlayer.Index,
                        moveCardToCenterTable);
                }
            }
            else // not local player
            {
                // For a non-local recipient, only the Discard and Hand zones are animated.
                if (toCardZone == CardZone.Discard)
                {
                    yield return MoveCardsToDiscard(selectedCards, moveCardToCenterTable);
                }
                else if (toCardZone == CardZone.Hand)
                {
                    yield return MoveCardsToHand(selectedCards, toPlayer.Index,
                        moveCardToCenterTable);
                }
            }

            // Without a caller's list, the removal actions run at once through
            // GameplayManager.GameplayLogic; with one, they are appended at its end and run after
            // the caller's remaining actions.
            if (stackActions == null)
            {
                stackActions = new List<CardAction>();
                stackActions.InsertRange(stackActions.Count,
                    UnstackCardAction<WhenCardRemoved>(selectedCards, CardZone.Reserve));

                RefreshPlayers();
                yield return GameplayManager.GameplayLogic.PlayStackActionAsync(null, stackActions);
            }

            stackActions.InsertRange(stackActions.Count,
                UnstackCardAction<WhenCardRemoved>(selectedCards, CardZone.Reserve));
        }

        /// <summary>
        /// Thin virtual wrappers over GameView coroutines, so subclasses can change or skip each
        /// animation.
        /// </summary>
        protected virtual IEnumerator BeginShoot(int targetPlayerId)
        {
            yield return GameViewManager.GameView.BeginShoot(targetPlayerId);
        }

        protected virtual IEnumerator EndShoot(int targetPlayerId, bool targetPlayerAvoidBullet)
        {
            yield return GameViewManager.GameView.EndShoot(targetPlayerId, targetPlayerAvoidBullet);
        }

        protected virtual IEnumerator PlayAnimation(int targetPlayerId, PlayerAnimation playerAnimation)
        {
            yield return GameViewManager.GameView.PlayAnimation(targetPlayerId, playerAnimation);
        }

        public virtual IEnumerator ChangeLife(int targetPlayerId, int lifeAmount, bool isAnimationHit = false)
        {
            yield return GameViewManager.GameView.ChangeLife(targetPlayerId, lifeAmount, isAnimationHit);
        }

        protected virtual IEnumerator KillPlayer(int targetPlayerId)
        {
            yield return GameViewManager.GameView.KillPlayer(targetPlayerId);
        }

        protected virtual IEnumerator ShowJail(int targetPlayerId)
        {
            yield return GameViewManager.GameView.ShowJail(targetPlayerId);
        }

        protected virtual IEnumerator HideJail(int targetPlayerId)
        {
            yield return GameViewManager.GameView.HideJail(targetPlayerId, true);
        }

        protected virtual IEnumerator EquipWeapon(DataWeapon dataWeapon)
        {
            yield return GameViewManager.GameView.EquipWeapon(CurrentPlayer.Index, dataWeapon);
        }

        public virtual IEnumerator ShowAbility(int targetPlayerId)
        {
            yield return GameViewManager.GameView.ShowAbility(targetPlayerId);
        }

        public virtual IEnumerator ShowSlotMachine(Card activatedCard = null, Player player = null)
        {
            yield return GameViewManager.GameView.ShowSlotMachine(activatedCard, player);
        }

        public virtual IEnumerator HideSlotMachine(bool moveCardToPlayer)
        {
            yield return GameViewManager.GameView.HideSlotMachine(moveCardToPlayer);
        }

        public virtual IEnumerator ShowCardSlotMachine(Card cardToShow, bool isSuccess)
        {
            yield return GameViewManager.GameView.ShowCardSlotMachine(cardToShow, isSuccess);
        }

        public virtual IEnumerator DynamiteExplosion()
        {
            yield return GameViewManager.GameView.DynamiteExplosion();
        }

        public virtual IEnumerator MoveCardToReserve(Card card, int targetPlayerId)
        {
            yield return GameViewManager.GameView.MoveCardToReserve(card, targetPlayerId);
        }


        // After discarding some cards (at least 2), we need to distribute the same amount to the local player
        public virtual IEnumerator DistributeCards(int countCards = 1, int targetPlayerId = -1)
        {
            // The events have already put the new cards into the hand, so the last countCards hand
            // cards are the new ones; each is set to the Draw zone so the view animates it from
            // the draw pile. Example: a hand of 5 after drawing 2 animates indexes 3 and 4. A
            // targetPlayerId of -1 means the current player.
            if (targetPlayerId == -1)
            {
                targetPlayerId = CurrentPlayer.Index;
            }

            List<Card> cards = GetPlayerCards(targetPlayerId, CardZone.Hand);
            for (int i = cards.Count - countCards; i < cards.Count; i++)
            {
                cards[i].Zone = CardZone.Draw;
                yield return MoveCardToHand(cards[i], targetPlayerId, false);
            }
        }

        public virtual IEnumerator MoveCardToHand(Card card, int targetPlayerId,
            bool moveCardToCenterTable = false)
        {
            yield return GameViewManager.GameView.MoveCardToHand(card, targetPlayerId,
                moveCardToCenterTable);
        }

        public virtual IEnumerator MoveCardsToHand(List<Card> cards, int targetPlayerId,
            bool moveCardToCenterTable)
        {
            // Cards are moved one after another, each animation finishing before the next starts.
            foreach (Card c in cards)
            {
                yield return MoveCardToHand(c, targetPlayerId, moveCardToCenterTable);
            }
        }

        public virtual IEnumerator MoveCardToActive(Card card)
        {
            yield return GameViewManager.GameView.MoveCardToActive(card);
        }

        public virtual IEnumerator MoveCardToDiscard(Card card, bool moveCardToCenterTable = false)
        {
            yield return GameViewManager.GameView.MoveCardToDiscard(card, moveCardToCenterTable);
        }

        public virtual IEnumerator MoveCardsToDiscard(List<Card> cards, bool moveCardToCenterTable)
        {
            foreach (Card c in cards)
            {
                yield return MoveCardToDiscard(c, moveCardToCenterTable);
            }
        }

        /// <summary>
        /// Stores the queue and starts the turn of the seat at its head according to the seat type;
        /// the queue must not be empty. Once a GameOverEvent exists, the outcome is shown instead
        /// of a turn.
        /// </summary>
        public void UpdateNextPlayer(List<int> nextPlayers, bool canPlayAI = false)
        {
            GameState.NextPlayers = nextPlayers;

            int idNextPlayer = GameState.NextPlayers.First();
            IPlayerSeat nextPlayerSeat =
                GameState.PlayerSeats.Find(ps => ps.LocalId == idNextPlayer);

            Log(
                $"UpdateNextPlayer {nextPlayerSeat?.GetType().Name} {nextPlayerSeat?.DoWPlayer?.name} - State : {State}");

            if (GameState.Events.Exists(e => e is GameOverEvent))
            {
                CurrentPlayerSeat = nextPlayerSeat;
                RefreshPlayers();
                
                SetGameOutcome();
            }
            else if (nextPlayerSeat is LocalPlayerSeat)
            {
                LocalPlayerTurn(nextPlayerSeat as LocalPlayerSeat);
            }
            else if (nextPlayerSeat is DistantPlayerSeat)
            {
                DistantPlayerTurn(nextPlayerSeat as DistantPlayerSeat);
            }
            else if (nextPlayerSeat is RobotPlayerSeat)
            {
                RobotTurn(nextPlayerSeat as RobotPlayerSeat, canPlayAI);
            }
        }

        public void LocalPlayerTurn(LocalPlayerSeat localPlayerSeat)
        {
            // A local turn starts only from InGame or WaitingOtherPlayers; a robot's turn has no
            // such check here, but StartPlayerTurn applies the same one.
            if (State == BangStates.InGame || State == BangStates.WaitingOtherPlayers)
            {
                CurrentPlayerSeat = localPlayerSeat;
                CoroutineManager.StartCoroutine(StartPlayerTurn(localPlayerSeat));
            }
        }

        public void RobotTurn(RobotPlayerSeat robotPlayerSeat, bool canPlayAI)
        {
            CurrentPlayerSeat = robotPlayerSeat;
            CoroutineManager.StartCoroutine(StartPlayerTurn(robotPlayerSeat));
        }

        public virtual void DistantPlayerTurn(DistantPlayerSeat distantPlayerSeat)
        {
        }

        /// <summary>
        /// True when State equals any of the given states; an empty list gives false.
        /// </summary>
        public bool IsState(params BangStates[] states)
        {
            bool isState = false;
            for (int i = 0; i < states.Length; i++)
            {
                if (State == states[i])
                {
                    isState = true;
                }
            }
            return isState;
        }

        public bool IsGameOverOrGameOutcome()
        {
            return State == BangStates.GameOver || State == BangStates.GameOutcome;
        }

        /// <summary>
        /// Called by EndOfTurn to move to the next seat; the base does nothing and subclasses
        /// supply the advance.
        /// </summary>
        public virtual void NextPlayer()
        {
        }

        /// <summary>
        /// Records the outcome only; the view shows it later through SetGameOutcome.
        /// </summary>
        public virtual void GameOver(GameOverType gameOverType)
        {
            CreateEventGameOver(gameOverType);
        }

        /// <summary>
        /// Needs a GameOverEvent in the log; it shows the game-over view for that outcome and
        /// reports the match end, except in the solo tutorial.
        /// </summary>
        public virtual void SetGameOutcome()
        {
            State = BangStates.GameOutcome;

            GameOverEvent gameOverEvent =
                GameState.Events.FindLast(e => e is GameOverEvent) as GameOverEvent;

            CoroutineManager.StartCoroutine(GameViewManager.GameView.ShowGameOver(gameOverEvent.GameOverType));

            if (Persistence.GameType != GameType.SoloTutorial)
            {
                AnalyticsMatchStop(gameOverEvent.GameOverType);
            }
        }

        /// <summary>
        /// Fills the four lists supplied by the caller. Outlaws, the Sheriff and the Deputy win on
        /// their outcome dead or alive, while a Renegade wins only if still alive; a dead Renegade
        /// on a Renegade outcome is a loser.
        /// </summary>
        public void GetGameOverPlayersLists(GameOverType gameOverType, List<Player> winnersAlive,
            List<Player> winnersDead, List<Player> losersAlive,
            List<Player> losersDead)
        {
            foreach (Player player in GetPlayers())
            {
                bool winner = false; // Whether a player is a winner (won or died while winning)

                if (gameOverType == GameOverType.Outlaw && player.Role == PlayerRole.Outlaw ||
                    gameOverType == GameOverType.Renegade && player.Role == PlayerRole.Renegade && !player.IsDead ||
                    gameOverType == GameOverType.SheriffAndDeputy && player.Role == PlayerRole.Sheriff ||
                    gameOverType == GameOverType.SheriffAndDeputy && player.Role == PlayerRole.DeputySheriff)
                {
                    winner = true;
                }

                if (winner && !player.IsDead)
                {
                    winnersAlive.Add(player);
                }
                else if (winner)
                {
                    winnersDead.Add(player);
                }
                else if (!player.IsDead)
                {
                    losersAlive.Add(player);
                }
                else
                {
                    losersDead.Add(player);
                }
            }
        }

        /// <summary>
        /// Reports the match as quit; the tutorial returns to the main menu, while other games
        /// clear the current game details and load the saloon scene.
        /// </summary>
        public virtual void ShowLobbyView()
        {
            // Call the analytics
            AnalyticsMatchStop();

            if (Persistence.GameType == GameType.SoloTutorial)
            {
                ShowMainMenuView();
                TutorialManager.Instance.QuitDuringTutorial();
                return;
            }

            Debug.Log("ShowLobbyView - Set CurrentGameDetails to NULL");
            Persistence.CurrentGameDetails = null;
            Persistence.GameType = GameType.None;

            LoadingView.Instance.LoadScreen(SaloonView.SceneName);
        }

        public virtual void ShowMainMenuView()
        {
            Debug.Log("ShowMainMenuView - Set CurrentGameDetails to NULL");
            Persistence.CurrentGameDetails = null;
            Persistence.GameType = GameType.None;

            LoadingView.Instance.LoadScreen(MainMenuView.SceneName);
        }


        public virtual void LeaveGame()
        {
            ShowLobbyView();
        }

        public int GetCurrentTurn()
        {

            // Returns -1 when there is no current player.
            if (CurrentPlayer == null)
            {
                Debug.LogWarning("GetCurrentTurn - CurrentPlayer is NULL");
                return -1;
            }

            return GameEngine.GetCurrentTurn(GameState, CurrentPlayer.Index);
        }

        public List<Card> GetCurrentLocalPlayerCards()
        {
            // Returns null unless the current seat is a local one.
            if (CurrentPlayerSeat is LocalPlayerSeat)
            {
                return GetPlayerCards(CurrentPlayer.Index, CardZone.All);
            }

            return null;
        }

        public List<Player> GetPlayers(int? playerIDToRemove = null)
        {
            // The engine builds the players from the state as seen by the current seat, passing
            // null when there is no seat; the optional id removes one player from the result.
            List<Player> players = GameEngine.GetPlayers(GameState, CurrentPlayerSeat?.LocalId);
            if (playerIDToRemove != null)
            {
                players.RemoveAll(p => p.Index == playerIDToRemove);
            }

            return players;
        }

        public Player GetPlayer(int playerId)
        {
            // Rebuilds all players on each call and returns null when no id matches.
            return GetPlayers().Find(ps => ps.Index == playerId);
        }

        public Dictionary<Player, List<Card>> GetAllPlayersCards(CardZone cardZone = CardZone.Hand, bool keepCurrentPlayer = false,
            bool keepEmpty = false)
        {
            // These helpers forward to the engine from the current player's point of view and
            // dereference CurrentPlayer, and some MainPlayer, so both must be set.
            return GameEngine.GetAllPlayersCards(GameState, CurrentPlayer.Index, MainPlayer.Index, cardZone,
                keepCurrentPlayer, keepEmpty);
        }

        public List<Card> GetPlayerCards(int targetPlayerId, CardZone cardZone = CardZone.Hand, TypeCard typeCard = TypeCard.All,
            CardContext cardContext = CardContext.Normal)
        {
            return GameEngine.GetPlayerCards(GameState, CurrentPlayer.Index, targetPlayerId, MainPlayer.Index, cardZone,
                typeCard, cardContext, true);
        }

        public List<Card> GetNextRandomCards(int quantity, CardZone cardZoneFrom = CardZone.Draw)
        {
            return GameEngine.GetNextRandomCards(GameState, CurrentPlayer.Index, quantity, cardZoneFrom);
        }
        
        public Card GetNextRandomCard(CardZone cardZoneFrom = CardZone.Draw)
        {
            // Asks for one card and takes it with First, which throws if the engine returns none.
            return GameEngine.GetNextRandomCards(GameState, CurrentPlayer.Index, 1, cardZoneFrom).First();
        }

        public List<Card> GetRemainingDrawForAllCards()
        {
            return GameEngine.GetRemainingDrawForAllCards(GameState, CurrentPlayer.Index);
        }

        public Card GetLastPlayedCard(int targetPlayerId)
        {
            return GameEngine.GetLastPlayedCard(GameState, CurrentPlayer.Index, targetPlayerId);
        }

        public Card GetLastCardInReserve(int targetPlayerId)
        {
            return GameEngine.GetLastCardInCardZone(GameState, CurrentPlayer.Index, targetPlayerId, MainPlayer.Index,
                CardZone.Reserve);
        }

        public Card GetLastCardInHand(int targetPlayerId)
        {
            return GameEngine.GetLastCardInCardZone(GameState, CurrentPlayer.Index, targetPlayerId, MainPlayer.Index,
                CardZone.Hand);
        }

        public List<Card> GetLastDiscardedCard(int count = 1)
        {
            // Returns an empty list instead of calling the engine when no current player is set.
            if (CurrentPlayer == null)
            {
                Debug.LogWarning("GetLastDiscardedCard - CurrentPlayer is NULL");
                return new List<Card>();
            }
            
            return GameEngine.GetLastDiscardedCards(GameState, CurrentPlayer.Index, count);
        }

        public int GetPlayerDistance(int targetPlayerId)
        {
            return GameEngine.GetPlayerDistance(GameState, CurrentPlayer.Index, targetPlayerId);
        }

        public List<Tuple<Player, int>> GetAllPlayersDistances(bool withScopeAndDistance, bool withRangeAttack)
        {
            return GameEngine.GetAllPlayersDistances(GameState, CurrentPlayer.Index, withScopeAndDistance,
                withRangeAttack);
        }

        public int GetCountAbilityUsed()
        {
            return GameEngine.GetCountAbilityUsed(GameState, CurrentPlayer.Index);
        }

        public Dictionary<PlayerRole, int> GetCountPlayerRoles()
        {
            return GameEngine.GetCountPlayerRoles(GameState, CurrentPlayer.Index);
        }

        public bool IsFirstTurn(Player player = null)
        {
            return GameEngine.IsFirstTurn(GameState, CurrentPlayer.Index, player);
        }

        public int GetProgressionValue(float progressionPerTurn)
        {
            return GameEngine.GetProgressionValue(GameState, CurrentPlayer.Index, progressionPerTurn);
        }

        /// <summary>
        /// Replaces the stored grid with the one Tools returns after setting one guess.
        /// </summary>
        public virtual void ChangePlayerRoleGuessed(int localPlayer, int targetPlayer, PlayerRole guessedPlayerRole)
        {
            GameState.PlayerRoleGuessed = Tools.SetPlayerRoleGuessed(localPlayer, targetPlayer, GameState.PlayerSeats.Count,
                guessedPlayerRole, GameState.PlayerRoleGuessed);
        }

        public Dictionary<int, PlayerRole> GetPlayerRoleGuessed()
        {
            return Tools.GetPlayerRoleGuessed(GetPlayers(), GameState.PlayerRoleGuessed);
        }


        /// <summary>
        /// Inspector button that recomputes the events, using seat 1 when no current player is set.
        /// </summary>
        [Button]
        private void ComputeEventsInEditor()
        {
            GameEngine.ComputeEvents(GameState, CurrentPlayer?.Index ?? 1, true);
        }

        /// <summary>
        /// Inspector button that logs up to the last 10 discarded cards.
        /// </summary>
        [Button]
        private void LogLastDiscardedCards()
        {
            GetLastDiscardedCard(10).ForEach(c => Log($"Discard : {c}"));
        }


        // Game Events
        #region

        public virtual void CreateEventStartPlayerTurn()
        {
            // Uses the seat id, not CurrentPlayer, so it works before RefreshPlayers has set the
            // current player.
            GameState.Events.Add(new StartOfTurnEvent(CurrentPlayerSeat.LocalId));
        }

        public virtual void CreateEventDrawCards(int targetPlayerId, int quantity = 1, List<Card> selectedCards = null)
        {
            // Card indexes are recorded only when a selection exists; a null array stores the
            // quantity alone.
            int[] selectedCardsIndex = null;

            if (selectedCards != null)
            {
                selectedCardsIndex = selectedCards.ConvertAll(c => c.Index).ToArray();
            }

            GameState.Events.Add(new DrawCardEvent(targetPlayerId, quantity, selectedCardsIndex));

            string cardNames = selectedCards != null
                ? ": " + string.Join(", ", selectedCards.ConvertAll(c => c.DataCard.name).ToArray())
                : String.Empty;

            Log($"<b>{GetPlayer(targetPlayerId).Name}</b> draw {quantity} cards <b>{cardNames}</b>");
        }

        public virtual void CreateEventDrawCardSlotMachine(int targetPlayerId)
        {
            GameState.Events.Add(new DrawCardSlotMachineEvent(targetPlayerId));

            Log("<b>" + GetPlayer(targetPlayerId).Name + "</b> draw card for slot machine");
        }

        public virtual void CreateEventDrawCardFromDiscard()
        {
            GameState.Events.Add(new DrawCardFromDiscardEvent(CurrentPlayer.Index));

            Log("<b>" + CurrentPlayer.Name + "</b> draw card from discard pile");
        }

        public virtual void CreateEventStealCard(int fromPlayerId, int toPlayerId, Card card)
        {
            // The event takes the receiving player first and the player stolen from second, along
            // with the card's index and zone.
            GameState.Events.Add(new StealCardEvent(toPlayerId, fromPlayerId, card.Index, card.Zone));

            Log("<b>" + GetPlayer(toPlayerId).Name + "</b> steal card <b>" + card.DataCard.name + "</b> to <b>" +
                GetPlayer(fromPlayerId).Name + "</b>");
        }

        public virtual void CreateEventPutCardInReserve(Card card)
        {
            GameState.Events.Add(new PutCardInReserveEvent(CurrentPlayer.Index, card.Index));

            Log("<b>" + CurrentPlayer.Name + "</b> put card <b>" + card.DataCard.name + "</b> in reserve");
        }


        public virtual void CreateEventPlayCard(int targetPlayerId, Card card)
        {
            // Records the card's index, context, zone and name, with targetPlayerId as the player;
            // the log names the base card and any replacement it was played as.
            GameState.Events.Add(new PlayCardEvent(targetPlayerId, card.Index, card.CardContext, card.Zone, true,
                card.DataCard.name));

            string cardReplacementLog = string.Empty;

            if (card.ReplacementDataCard != null)
            {
                CurrentPlayer.DataCharacter.Behaviour.LogAbility<ICardModifier>(CurrentPlayer);

                cardReplacementLog = " as a <b>" + card.ReplacementDataCard.name + "</b>";
            }

            Log("<b>" + GetPlayer(targetPlayerId).Name + "</b> play card <b>" + card.BaseDataCard.name + "</b>" + cardReplacementLog);
        }

        public virtual void CreateEventPlayCardOnPlayer(int targetPlayerId, Card card, bool sendCardInDiscard)
        {
            // The source is the current player and the target is stored separately, along with
            // whether the card goes to the discard pile.
            GameState.Events.Add(new PlayCardOnPlayerEvent(CurrentPlayer.Index, card.Index, card.CardContext, card.Zone,
                targetPlayerId, sendCardInDiscard, card.DataCard.name));

            string cardReplacementLog = String.Empty;

            if (card.ReplacementDataCard != null)
            {
                CurrentPlayer.DataCharacter.Behaviour.LogAbility<ICardModifier>(CurrentPlayer);

                cardReplacementLog = " as a <b>" + card.ReplacementDataCard.name + "</b>";
            }

            Log("<b>" + CurrentPlayer.Name + "</b> play card <b>" + card.BaseDataCard.name + "</b>" + cardReplacementLog +
                " on <b>" + GetPlayer(targetPlayerId).Name + "</b>");
        }

        public virtual void CreateEventDiscardCard(Card cardToDiscard, int targetPlayerId)
        {
            CreateEventDiscardCards(new List<Card>() { cardToDiscard }, targetPlayerId);
        }

        public virtual void CreateEventDiscardCards(List<Card> cardsToDiscard, int targetPlayerId)
        {
            // An empty list records nothing.
            if (cardsToDiscard.Count == 0) return;

            // Sorts the caller's list in place. Each index is then lowered by the number of
            // earlier cards from the same zone, as if those were already removed: hand indexes 1
            // and 4 are recorded as 1 and 3.
            cardsToDiscard.Sort(new CardComparer());

            List<int> cardIndex = new List<int>();
            foreach (Card card in cardsToDiscard)
            {
                int cardListIndex = cardsToDiscard.IndexOf(card);
                int countIndex = cardsToDiscard.FindAll(c => cardsToDiscard.IndexOf(c) < cardListIndex && c.Zone == card.Zone).Count;
                cardIndex.Add(card.Index - countIndex);
            }

            GameState.Events.Add(new DiscardCardsEvent(CurrentPlayer.Index, targetPlayerId, cardIndex.ToArray(),
                cardsToDiscard.ConvertAll(c => c.Zone).ToArray()));

            string cardNames = string.Join(", ",
                cardsToDiscard.ConvertAll(c => c.DataCard.name).ToArray());
            Log(
                $"<b>{GetPlayer(targetPlayerId).Name}</b> discard {cardsToDiscard.Count} card{(cardsToDiscard.Count > 1 ? "s" : "")} : <b>{cardNames}</b>");
        }

        public virtual void CreateEventPlayerChangeLife(int targetPlayerLocalId, int quantity)
        {
            // Quantity is negative for a loss and positive for a gain.
            GameState.Events.Add(new PlayerChangeLife(CurrentPlayer.Index, targetPlayerLocalId, quantity));

            Log($"<b>{GetPlayer(targetPlayerLocalId).Name}</b> {(quantity > 0 ? "gain" : "lose")} {quantity} life point");
        }

        public virtual void CreateEventDrawForAll(int selectedCardIndex, bool isMainPlayer)
        {
            GameState.Events.Add(new DrawForAllEvent(CurrentPlayer.Index, selectedCardIndex, CurrentPlayer.IsMainPlayer));

            Log("<b>" + CurrentPlayer.Name + "</b> draw for all");
        }

        public virtual void CreateEventGiveCard(Card card, CardZone cardZoneTo, int targetPlayerLocalId)
        {
            GameState.Events.Add(
                new GiveCardEvent(CurrentPlayer.Index, targetPlayerLocalId, card.Index, card.Zone, cardZoneTo));

            Log("<b>" + CurrentPlayer.Name + "</b> give card <b>" + card.DataCard.name + "</b> to <b>" +
                GetPlayer(targetPlayerLocalId).Name + "</b>");
        }

        public virtual void CreateEventJailMovement(int targetPlayerId, JailEvent.JailMovementType jailMovementType)
        {
            GameState.Events.Add(new JailEvent(CurrentPlayer.Index, targetPlayerId, jailMovementType));

            Log("<b>" + GetPlayer(targetPlayerId).Name + "</b> " + (jailMovementType == JailEvent.JailMovementType.Jail
                    ? "Go to jail"
                    : "Out of jail"));
        }

        public virtual void CreateEventUseAbility()
        {
            GameState.Events.Add(new UseAbility(CurrentPlayer.Index));

            Log("<b>" + CurrentPlayer.Name + "</b> use ability");
        }

        public virtual void CreateEventTurnEnded(int needResponseFromPlayer, int responseToActionId,
            int[] needResponseFromOtherPlayers)
        {
            // No log line is written for the end of turn.
            GameState.Events.Add(new TurnEndedEvent(CurrentPlayer.Index, needResponseFromPlayer, responseToActionId,
                    needResponseFromOtherPlayers ));
        }

        public virtual void CreateEventEndOfAction(bool isEndOfCard = true)
        {
            GameState.Events.Add(new EndOfActionEvent(CurrentPlayer.Index, isEndOfCard));

            Log($"<b>{CurrentPlayer.Name}</b> End of Action - End of Card : {isEndOfCard}");
        }

        public virtual void CreateEventGameOver(GameOverType gameOverType)
        {
            // Stamps the event with the current UTC time as Unix seconds.
            GameState.Events.Add(new GameOverEvent(CurrentPlayer.Index, gameOverType,
                (long)DateTimeExtension.DateTimeToUnixTimeStamp(DateTime.Now.ToUniversalTime())));
        }

        #endregion



        // WelviNor methods

        #region

        public void AnalyticsMatchStart()
        {
            // Does nothing without an analytics instance. More events than one per seat plus one
            // means a resumed match (with 4 seats, more than 5 events); otherwise an online match
            // whose first seat is not the connected player counts as joined, and any other as
            // created.
            if (AnalyticsManager.Instance != null)
            {
                string matchEventType = "create";
                if (GameState.Events.Count > 1 + GameState.PlayerSeats.Count)
                    matchEventType = "resume";
                else if (Persistence.GameType == GameType.OnlineHumansOnly && GameState.PlayerSeats.First().DoWPlayer.w_w_w_id != Persistence.ConnectedPlayer.w_w_w_id)
                    matchEventType = "join";

                string players = String.Empty,
                    bots = String.Empty;
                List<Player> humanPlayers = new List<Player>(), botPlayers = new List<Player>();

                var allPlayers = GetPlayers();
                humanPlayers = allPlayers.FindAll(p => !p.IsBot);
                botPlayers = allPlayers.FindAll(p => p.IsBot);

                players = string.Join(",", humanPlayers.ConvertAll(p => p.DataCharacter?.KeyName));
                bots = string.Join(",", botPlayers.ConvertAll(p => p.DataCharacter?.KeyName));

                // Local matches are identified by the state's creation time; online matches use
                // the server game id and its private flag.
                string gameId = ((long)GameState.CreationDateTime).ToString();
                bool privateMatch = false;
                if (Persistence.GameType == GameType.OnlineHumansOnly)
                {
                    gameId = Persistence.CurrentGameDetails.game_id.ToString();
                    privateMatch = Persistence.CurrentGameDetails.configuration.@private;
                }

                AnalyticsManager.Instance.MatchStart(gameId, Persistence.GameType == GameType.OnlineHumansOnly,
                    Persistence.GameType == GameType.SoloTutorial, privateMatch,
                    matchEventType, humanPlayers.Count, botPlayers.Count, players, bots);
            }
        }

        /// <summary>
        /// A null outcome reports the match as quit, with empty outcome and role strings.
        /// </summary>
        protected void AnalyticsMatchStop(GameOverType? gameOverType = null)
        {
            if (AnalyticsManager.Instance != null)
            {
                var allPlayers = GetPlayers();

                var winners = new List<Player>();
                var winnersAlive = new List<Player>();
                var winnersDead = new List<Player>();
                var losersAlive = new List<Player>();
                var losersDead = new List<Player>();

                var localPlayerWin = false;

                // If the game is finished, GameOverType is set.

                string outcome = String.Empty;
                string localPlayerRole = String.Empty;
                string botPlayersRole = String.Empty;
                string winnersRole = String.Empty;
                string winnerPlayersNames = String.Empty;

                string players = String.Empty;
                string bots = String.Empty;

                var humanPlayers = allPlayers.FindAll(p => !p.IsBot);
                var botPlayers = allPlayers.FindAll(p => p.IsBot);

                players = string.Join(",", humanPlayers.ConvertAll(p => p.DataCharacter.KeyName));
                bots = string.Join(",", botPlayers.ConvertAll(p => p.DataCharacter.KeyName));

                
                string customPlayerKeyName = null;
                string customPlayerRole = null;               
                //Tutorial or with a custom character -> create a custom character skin for this character for analytics
                if (!(PersistenceManager.Persistence.IsLocalGame() && humanPlayers.Count > 1))
                {
                    // The first human player is reported as the custom character, with its role.
                    customPlayerKeyName = humanPlayers.First()?.DataCharacter.KeyName;
                    customPlayerRole = humanPlayers.First()?.Role.ToString();
                }
                
                string roomId = String.Empty;
                bool privateMatch = false;

                if (PersistenceManager.Persistence.IsLocalGame())
                {
                    roomId = ((long)PersistenceManager.Persistence.GameState.CreationDateTime).ToString();
                }
                else
                {
                    roomId = PersistenceManager.Persistence.CurrentGameDetails.game_id.ToString();
                    privateMatch = PersistenceManager.Persistence.CurrentGameDetails.configuration.@private;
                }


                // Get the players that won and the players that lost. Check if the local player won.
                if (gameOverType != null)
                {
                    GetGameOverPlayersLists((GameOverType)gameOverType, winnersAlive, winnersDead, losersAlive,
                        losersDead);

                    winners.AddRange(winnersAlive); // Get the alive winners first
                    winners.AddRange(winnersDead); // Add the dead winners at the end

                    // Check if local player won.
                    if (PersistenceManager.Persistence.IsLocalGame())
                    {
                        // In a local game any human winner counts as the local win; online, only
                        // the LocalPlayer's index does.
                        localPlayerWin = winners.Exists(p => !p.IsBot);
                    }
                    else
                    {
                        localPlayerWin = winners.Exists(p => p.Index == LocalPlayer.Index);
                    }


                    outcome = localPlayerWin ? "victory" : "defeat";
                    localPlayerRole = String.Join(",", humanPlayers.ConvertAll(p => p.Role));
                    botPlayersRole = String.Join(",", botPlayers.ConvertAll(p => p.Role));
                    winnersRole = String.Join(",", winners.ConvertAll(p => p.Role));
                    winnerPlayersNames = String.Join(",", winners.ConvertAll(p => p.DataCharacter.KeyName));
                }

                AnalyticsManager.Instance.MatchStop(roomId, humanPlayers.Count, botPlayers.Count,
                    gameOverType == null? AnalyticsManager.GameOverReason.Quit : AnalyticsManager.GameOverReason.GameOver,
                    outcome, !PersistenceManager.Persistence.IsLocalGame(), //multiplayer
                    PersistenceManager.Persistence.IsTutorial(), !PersistenceManager.Persistence.IsLocalGame(), privateMatch, false,
                    GameplayManager.GameplayLogic.GetCurrentTurn(), customPlayerKeyName, customPlayerRole, players, bots, localPlayerRole, botPlayersRole,
                    winnersRole, winnerPlayersNames);
            }
        }

        public virtual void Dispose()
        {
        }

        private void Log(string log, bool forceLog = false)
        {
            Debug.Log(log);
        }

        #endregion
    }
}
