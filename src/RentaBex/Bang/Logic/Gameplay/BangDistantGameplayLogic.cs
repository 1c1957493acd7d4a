/*
 * Mirrors a Bang match across several devices over a server connection. Each local animation
 * override first multicasts a BangMessage naming the move, then runs the base animation.
 * MessageReceived decodes incoming messages and turns them into coroutines in a shared FIFO list,
 * which the MessageProcessing loop started by Init plays back one at a time. Engine events are
 * committed to the server through DistantGameplayComponent right after the base class creates
 * them. Connection, presence and abort notices are forwarded to the UI as queued events.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using RentaBex.Bang.Domain;
using Assets.Code.Domain.Cards;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.Model.Cards.CardBehaviours;
using Assets.Code.Model.Distant;
using Assets.Code.Model.Persistence;
using RentaBex.Bang.Logic.Engine;
using RentaBex.Common.Plugin.Manager.Coroutine;
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Network;
using com.zenmerix.async;
using UnityEngine;


namespace RentaBex.Bang.Logic.Gameplay
{

    /// <summary>
    /// Game logic for a networked match: it both sends its own moves to the other seats and replays
    /// the moves they send.
    /// </summary>
    [Serializable]
    public class BangDistantGameplayLogic : BangGameplayLogicBase, IDistantGameplayLogic<BangGameState, BangGameEngine, BangMessage>, IGameplayLogic<BangGameState, BangGameEngine>
    {

        #region IDistantGameplayLogic implementation

        /// <summary>
        /// Created in the constructor with this instance as its logic; Init, Dispose, LeaveGame and
        /// every commit go through it.
        /// </summary>
        public DistantGameplayComponent<BangGameState, BangGameEngine, BangMessage> DistantGameplayComponent { get; set; }

        /// <summary>
        /// Raised through EventManager.QueueEvent, with the reconnected list first and the
        /// disconnected list second, rather than invoked directly.
        /// </summary>
        public event Action<List<IPlayerSeat>, List<IPlayerSeat>> PlayerPresenceUpdatedEvent;

        public event Action<StatusReport> RefreshGameStatusEvent;

        public event Action<GameAbortedRequest> GameAbortedEvent;

        public event Action<IPlayerSeat, PlayerTimeoutRequest.PlayerStatus> LocalPlayerQuitGameEvent;

        public event Action<IPlayerSeat, PlayerTimeoutRequest.PlayerStatus> OtherPlayerQuitGameEvent;

        public event Action<IPlayerSeat> PlayerJoinGameEvent;

        #endregion

        #region Private properties

        /// <summary>
        /// Builds recipient ids from every seat's LocalId, minus the given ids. For example, seats
        /// 1..4 with exceptedIds {2} give [1, 3, 4]. Called with no arguments, params gives an
        /// empty array, so nothing is removed.
        /// </summary>
        private List<int> GetPlayersId(params int[] exceptedIds)
        {
            List<int> playersId = GameState.PlayerSeats.ConvertAll(ps => ps.LocalId);
            // LocalId is compared against player Index values, so both must use the same numbering
            // for the exclusion to work.
            if (exceptedIds != null) playersId.RemoveAll(pid => Array.Exists(exceptedIds, eid => eid == pid));
            return playersId;
        }

        #endregion
 
        #region List of coroutines

        /// <summary>
        /// FIFO of pending replay coroutines. MessageReceived appends to it and MessageProcessing
        /// removes from the front, so remote moves play in arrival order.
        /// </summary>
        private List<IEnumerator> _messageCoroutines = new List<IEnumerator>();

        #endregion

        #region Constructor

        /// <summary>
        /// The base constructor runs first, so ServerConnection and Persistence are already set
        /// when the component is created.
        /// </summary>
        public BangDistantGameplayLogic(ServerConnection srvCnx, BangPersistence persistence) : base(srvCnx, persistence)
        {
            // Creation of components here
            DistantGameplayComponent = new DistantGameplayComponent<BangGameState, BangGameEngine, BangMessage>(
                srvCnx, 
				persistence,
                this);
        }

        #endregion
 
        #region Public methods

        /// <summary>
        /// Order matters: the replay loop must be running and the component initialised before
        /// SwitchToGame asks the server for news, because answers can arrive as messages.
        /// </summary>
        public override void Init()
        {
            base.Init();

            CoroutineManager.StartCoroutine(MessageProcessing());

            DistantGameplayComponent.Init();

            // Both handlers are removed again in Dispose.
            ServerConnection.DisconnectedFromServerEvent += ServerConnection_DisconnectedFromServerEvent;
            ServerConnection.ReconnectedToServerEvent += ServerConnection_ReconnectedToServerEvent;

			CoroutineManager.StartCoroutine(SwitchToGame());
        }

        /// <summary>
        /// After the base truncation, only the device of the current player tells the others to
        /// empty their boards. Receivers handle this as the TruncateLoadedGameState case in
        /// MessageReceived.
        /// </summary>
        protected override void TruncateLoadedGameState()
        {
            base.TruncateLoadedGameState();

            // With no local player resolved yet, only the base truncation happens and no message
            // is sent.
            if (LocalPlayer == null) return;

            if (LocalPlayer.IsCurrentPlayer)
            {
                SendMessage(BangMessageType.TruncateLoadedGameState, 0, MessageReceiver.AllExceptCurrentPlayer);
            }
        }

        #endregion
 
        #region Event handlers

        private void ServerConnection_DisconnectedFromServerEvent(bool manuallyDisconnnected)
        {
            // Any disconnect, manual or not, drops the logic out of the in-game state; a reconnect
            // runs SwitchToGame again.
            State = BangStates.NotInGame;
        }

		private void ServerConnection_ReconnectedToServerEvent()
		{
			CoroutineManager.StartCoroutine(SwitchToGame());
		}

		/// <summary>
		/// Tells the server this game is active, then asks it for updates for the same game_id. The
		/// second request is sent 0.5 s after the first.
		/// </summary>
		private IEnumerator SwitchToGame()
		{
			ServerConnection.SwitchedToGameRequest(Persistence.CurrentGameDetails.game_id);
			yield return new WaitForSeconds(0.5f);
			ServerConnection.WhatsNewPussycat(Persistence.CurrentGameDetails.game_id);
		}

        #endregion

        #region IDistantGameplayLogic implementation

        /// <summary>
        /// The UI event is queued only when someone subscribes, but the active card is refreshed in
        /// every case.
        /// </summary>
        public void RefreshGameStatus(StatusReport statusReport)
        {
            // Queue event for UI
            if (RefreshGameStatusEvent != null) EventManager.Instance.QueueEvent(RefreshGameStatusEvent, statusReport);

            RefreshActiveCard();
        }

        /// <summary>
        /// Refreshes seats, may truncate when the remote current player has dropped, and then
        /// notifies the UI.
        /// </summary>
        public void PlayerPresenceUpdated(List<IPlayerSeat> playersReconnected, List<IPlayerSeat> playersDisconnected)
            {
                Debug.Log("PlayerPresenceUpdated - offline : " + string.Join(",", playersDisconnected));
                // Refresh players if necessary
                if (CurrentPlayerSeat != null) RefreshPlayers(); // Perform only when CurrentPlayerSeat is set to a non null value (called after distant game creation)

                // Truncation is triggered only when the current player is remote, marked offline,
                // and listed among the seats that just disconnected. The seat is matched by
                // LocalId against the player's Index.
                if (CurrentPlayer != null && !CurrentPlayer.IsLocalPlayer && !CurrentPlayer.IsOnline && playersDisconnected.Exists(ps => ps.LocalId == CurrentPlayer.Index)) {
                    TruncateLoadedGameState();
                }
                
                // Queue event for UI
                if (PlayerPresenceUpdatedEvent != null) EventManager.Instance.QueueEvent(PlayerPresenceUpdatedEvent, playersReconnected, playersDisconnected);
            }

        /// <summary>
        /// Sets the aborted state before queuing the UI event, so ShowLobbyView later sends the
        /// abort confirmation.
        /// </summary>
        public void GameAborted(GameAbortedRequest gameAbortedRequest)
            {
                State = BangStates.GameAborted;

                // Queue event for UI
                if (GameAbortedEvent != null) EventManager.Instance.QueueEvent(GameAbortedEvent, gameAbortedRequest);
            }

        /// <summary>
        /// Only forwards to the UI; no game state changes here.
        /// </summary>
        public void LocalPlayerQuitGame(IPlayerSeat playerSeat, PlayerTimeoutRequest.PlayerStatus playerStatus)
            {
                // Queue event for UI
                if (LocalPlayerQuitGameEvent != null) EventManager.Instance.QueueEvent(LocalPlayerQuitGameEvent, playerSeat, playerStatus);
            }

        public void OtherPlayerQuitGame(IPlayerSeat playerSeat, PlayerTimeoutRequest.PlayerStatus playerStatus)
            {
                // Queue event for UI
                if (OtherPlayerQuitGameEvent != null) EventManager.Instance.QueueEvent(OtherPlayerQuitGameEvent, playerSeat, playerStatus);
            }

        /// <summary>
        /// Forwards the distant seat to the UI as an IPlayerSeat.
        /// </summary>
        public void PlayerJoinGame(DistantPlayerSeat distantPlayerSeat)
            {
                // Queue event for UI
                if (PlayerJoinGameEvent != null) EventManager.Instance.QueueEvent(PlayerJoinGameEvent, distantPlayerSeat);
            }

        /// <summary>
        /// Applies an incoming message. The shared Events and NextPlayers are always copied from
        /// the sender's state, then the switch queues the matching view coroutine instead of
        /// running it at once.
        /// </summary>
        public void MessageReceived(BangMessage message)
        {
            Debug.Log("Message Received : " + message.MessageType);
            // Sent by a robot that this device plays: shown here already.
            if (message.MessageType != BangMessageType.NextPlayer && GameState.PlayerSeats.Find(ps => ps.LocalId == message.LocalPlayerId) is RobotPlayerSeat) return;
            GameState.Events = message.GameState.Events;
            GameState.NextPlayers = message.GameState.NextPlayers;
            switch (message.MessageType)
            {
                case BangMessageType.NextPlayer:
                    // UpdateNextPlayer runs only when the queue reaches it, after any earlier
                    // queued animations have finished.
                    AddMessageCoroutine(UpdateNextPlayer, GameState.NextPlayers, true);
                    break;

                // Payload order matches SendMessageCardMoving: card id, owner index, card index,
                // source zone, target zone, centre-table flag, force-back flag.
                case BangMessageType.CardMoving:
                    if (LocalPlayer == null) { RefreshPlayers(); }
                    // The current player's device already showed the move locally, so it skips
                    // replaying its own card movement.
                    if (LocalPlayer.IsCurrentPlayer) break;
                    if (!HasMessageData(message, 7)) break;

                    int cardId = message.MessageData[0];
                    int playerIndex = message.MessageData[1];
                    int cardIndex = message.MessageData[2];
                    CardZone cardZoneFrom = (CardZone)message.MessageData[3];
                    CardZone cardZoneTo = (CardZone)message.MessageData[4];
                    bool moveCardToCenterTable = message.MessageData[5] == 1;
                    bool forceShowBack = message.MessageData[6] == 1;

                    // Moves into a Reserve are always shown through the centre of the table,
                    // whatever flag was sent.
                    if (cardZoneTo == CardZone.Reserve) moveCardToCenterTable = true;

                    Card card = GetCardFromID(cardId, playerIndex, cardIndex, cardZoneFrom);
                    // Swaps the engine card for the instance held by its UI object, so the view
                    // animates the object it actually displays.
                    card = GameViewManager.GameView.GetPlayerCardUI(card).Card;
                    Debug.Log(string.Format("Message - Card Moving : {0} from {1} to {2} - moveCardToCenterTable : {3} - forceShowBack : {4}", card, cardZoneFrom, cardZoneTo, moveCardToCenterTable, forceShowBack));
                    // Cards drawn from Deck or Discard always go through MoveCardToHand;
                    // cardZoneTo is ignored on that branch.
                    if (cardZoneFrom == CardZone.Deck || cardZoneFrom == CardZone.Discard) {
                        AddMessageCoroutine(GameViewManager.GameView.MoveCardToHand(card, message.TargetPlayerId, moveCardToCenterTable));
                    } else {
                        AddMessageCoroutine(GameViewManager.GameView.MoveCard(card, message.TargetPlayerId, cardZoneTo, moveCardToCenterTable, forceShowBack));
                    }
                    // When the local player receives a card, its hand is redrawn after the move.
                    if (message.TargetPlayerId == LocalPlayer.Index) AddMessageCoroutine(GameViewManager.GameView.RefreshPlayerCards(message.TargetPlayerId));
                    break;

                case BangMessageType.BeginShoot:
                    AddMessageCoroutine(GameViewManager.GameView.BeginShoot(message.TargetPlayerId));
                    break;

                case BangMessageType.EndShoot:
                    if (!HasMessageData(message, 1)) break;
                    // The single data value is 1 when the target avoided the bullet.
                    AddMessageCoroutine(GameViewManager.GameView.EndShoot(message.TargetPlayerId, (message.MessageData[0] == 1)));
                    break;

                case BangMessageType.ShowJail:
                    AddMessageCoroutine(GameViewManager.GameView.ShowJail(message.TargetPlayerId));
                    break;

                case BangMessageType.HideJail:
                    AddMessageCoroutine(GameViewManager.GameView.HideJail(message.TargetPlayerId, true));
                    break;

                case BangMessageType.KillPlayer:
                    AddMessageCoroutine(GameViewManager.GameView.KillPlayer(message.TargetPlayerId));
                    break;

                case BangMessageType.ChangeLife:
                    if (!HasMessageData(message, 2)) break;
                    // Data is the life amount followed by the hit-animation flag, as 1 or 0.
                    AddMessageCoroutine(GameViewManager.GameView.ChangeLife(message.TargetPlayerId, message.MessageData[0], message.MessageData[1] == 1));
                    break;

                case BangMessageType.PlayAnimation:
                    if (!HasMessageData(message, 1)) break;
                    AddMessageCoroutine(GameViewManager.GameView.PlayAnimation(message.TargetPlayerId, (PlayerAnimation)message.MessageData[0]));
                    break;

                case BangMessageType.EquipWeapon:
                    // No data is sent with this message; the weapon is read from the last card in
                    // the target's Reserve. That card must already be there and carry an IsWeapon
                    // behaviour.
                    DataWeapon weaponData = GetLastCardInReserve(message.TargetPlayerId).GetBehaviourOfType<IsWeapon>().DataWeapon;
                    AddMessageCoroutine(GameViewManager.GameView.EquipWeapon(message.TargetPlayerId, weaponData));
                    break;

                case BangMessageType.RefreshBoard:
                    // RefreshBoard is a plain method, so it is wrapped into a one-step coroutine
                    // with (true, false) bound at queue time.
                    AddMessageCoroutine(GameViewManager.GameView.RefreshBoard, true, false);
                    break;

                case BangMessageType.ShowAbility:
                    AddMessageCoroutine(GameViewManager.GameView.ShowAbility(message.TargetPlayerId));
                    break;

                // The decode mirrors ShowSlotMachine below: mode 1 means a card, given by zone and
                // index among the target's cards; any other mode means a player, given by index in
                // data[1].
                case BangMessageType.ShowSlotMachine:
                    if (!HasMessageData(message, 3)) break;
                    Card cardAssociated = null;
                    Player player = null;
                    if (message.MessageData[0] == 1)
                    {
                        CardZone cardZone = (CardZone)message.MessageData[1];
                        int cardIndexSlotMachine = message.MessageData[2];
                        cardAssociated = GameEngine.GetPlayerCards(GameState, CurrentPlayer.Index, message.TargetPlayerId, MainPlayer.Index, cardZone)
                            .Find(c => c.Index == cardIndexSlotMachine);
                    }
                    else
                    {
                        player = GetPlayer(message.MessageData[1]);
                    }
                    AddMessageCoroutine(GameViewManager.GameView.ShowSlotMachine(cardAssociated, player));
                    break;

                case BangMessageType.HideSlotMachine:
                    if (!HasMessageData(message, 1)) break;
                    AddMessageCoroutine(GameViewManager.GameView.HideSlotMachine(message.MessageData[0] == 1));
                    break;

                case BangMessageType.ShowCardSlotMachine:
                    if (!HasMessageData(message, 2)) break;
                    int cardID = message.MessageData[1];
                    // The card is looked up by id alone, with the index arguments set to -1 and
                    // the source zone set to Deck.
                    Card newCard = GetCardFromID(cardID, -1, -1, CardZone.Deck);
                    Debug.Log("Message ShowCardSlotMachine - CardName : " + newCard.DataCard.KeyName);
                    AddMessageCoroutine(GameViewManager.GameView.ShowCardSlotMachine(newCard, message.MessageData[0] == 1));
                    break;

                case BangMessageType.DynamiteExplosion:
                    AddMessageCoroutine(GameViewManager.GameView.DynamiteExplosion());
                    break;

                // Guesses are stored as one row per guessing player, each with seatCount entries.
                // Only the sender's row is copied from the received state; all other rows keep
                // their local values.
                case BangMessageType.PlayerRoleGuessed:
                    byte[] receivedGuessedRoles = Tools.DecryptAllGuessedPlayerRoles(message.GameState.PlayerRoleGuessed);
                    byte[] guessedRoles = Tools.DecryptAllGuessedPlayerRoles(GameState.PlayerRoleGuessed);

                    int seatCount = GameState.PlayerSeats.Count;
                    // TargetPlayerId is 1-based here, so it must be between 1 and the seat count.
                    if (message.TargetPlayerId < 1 || message.TargetPlayerId > seatCount) break;
                    // This is the index just past the sender's row. For example, with 4 seats and
                    // target 2, indices 4..7 are written, so both arrays need a length of at least
                    // 8.
                    int lastGuessIndex = message.TargetPlayerId * seatCount;
                    if (receivedGuessedRoles == null || guessedRoles == null
                        || lastGuessIndex > receivedGuessedRoles.Length || lastGuessIndex > guessedRoles.Length) break;

                    for (int i = 1; i <= GameState.PlayerSeats.Count; i++) {
                        // Row start is (target - 1) × seatCount plus the column; with 4 seats,
                        // target 2 and i = 1, the index is 4.
                        int index = (message.TargetPlayerId - 1) * GameState.PlayerSeats.Count + (i-1);
                        guessedRoles[index] = receivedGuessedRoles[index];
                    }

                    GameState.PlayerRoleGuessed = Tools.EncryptAllGuessedPlayerRoles(guessedRoles);

                    // The merged guesses are committed from this device, which receives them
                    // because it holds the current player.
                    DistantGameplayComponent.CommitAction();

                    break;

                case BangMessageType.TruncateLoadedGameState:
                    // Clears the board for a reconnection. The false argument is passed through
                    // unchanged.
                    AddMessageCoroutine(GameViewManager.GameView.EmptyBoardReconnection(false));

                    break;

            }
        }

        /// <summary>
        /// Returns false for missing or short data, and each caller then skips the message
        /// silently.
        /// </summary>
        private static bool HasMessageData(BangMessage message, int count)
        {
            return message.MessageData != null && message.MessageData.Count() >= count;
        }

        private Card GetCardFromID(int cardId, int playerIndex, int cardIndex, CardZone fromCardZone)
        {
            return GameEngine.GetCardFromID(cardId, playerIndex, cardIndex, fromCardZone); 
        }

        /// <summary>
        /// Copies only Events, NextPlayers and PlayerRoleGuessed from the server state; the rest of
        /// the local state is kept.
        /// </summary>
        public void ReplaceGameState(BangGameState gameState, bool canTruncateGameState)
        {
            GameState.Events = gameState.Events;
            GameState.NextPlayers = gameState.NextPlayers;
            GameState.PlayerRoleGuessed = gameState.PlayerRoleGuessed;
            // Reconnected user can now receive its truncated gamestate
						if (CurrentPlayer != null)
            {
							  // When a current player exists, truncation is also vetoed while that
							  // player is offline.
							  canTruncateGameState = canTruncateGameState && CurrentPlayer.IsOnline;
            }

						if (canTruncateGameState)
						{
							  // Truncation runs before the refreshes so that players and the
							  // active card are rebuilt from the reduced state.
							  TruncateLoadedGameState();
							  RefreshPlayers();

							  RefreshActiveCard();
						}
        }

        /// <summary>
        /// The IEnumerator is queued as given; because it is lazy, any side effects inside it
        /// happen only when MessageProcessing reaches it.
        /// </summary>
        private void AddMessageCoroutine(IEnumerator coroutine)
        {
            _messageCoroutines.Add(coroutine);
        }

        /// <summary>
        /// Action overloads bind their arguments now but call the method only when the queue
        /// reaches it, which keeps synchronous view calls in order with animations.
        /// </summary>
        private void AddMessageCoroutine(Action method)
        {
            _messageCoroutines.Add(Coroutinifier(method));
        }

        private void AddMessageCoroutine<T1>(Action<T1> method, T1 param1)
        {
            _messageCoroutines.Add(Coroutinifier(method, param1));
        }

        private void AddMessageCoroutine<T1, T2>(Action<T1, T2> method, T1 param1, T2 param2)
        {
            _messageCoroutines.Add(Coroutinifier(method, param1, param2));
        }

        private void AddMessageCoroutine<T1, T2, T3>(Action<T1, T2, T3> method, T1 param1, T2 param2, T3 param3)
        {
            _messageCoroutines.Add(Coroutinifier(method, param1, param2, param3));
        }

        /// <summary>
        /// Runs the action on the first step and then yields once, so each wrapped call takes one
        /// frame in the replay queue.
        /// </summary>
        private IEnumerator Coroutinifier(Action method)
        {
            method();
            yield return null;
        }

        private IEnumerator Coroutinifier<T1>(Action<T1> method, T1 param1)
        {
            method(param1);
            yield return null;
        }

        private IEnumerator Coroutinifier<T1, T2>(Action<T1, T2> method, T1 param1, T2 param2)
        {
            method(param1, param2);
            yield return null;
        }

        private IEnumerator Coroutinifier<T1, T2, T3>(Action<T1, T2, T3> method, T1 param1, T2 param2, T3 param3)
        {
            method(param1, param2, param3);
            yield return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Endless replay loop started by Init. Each queued coroutine is yielded so the runner
        /// finishes it before the next is taken from the front.
        /// </summary>
        private IEnumerator MessageProcessing()
        {
            while (true)
            {
                IEnumerator enumerator = ListExtension.First(_messageCoroutines);
                // The front entry is removed only when one was returned; otherwise null is yielded
                // and the loop tries again on the next frame.
                if (enumerator != null) _messageCoroutines.RemoveAt(0);
                yield return enumerator;
            }
        }

        #endregion

        #region IGameplayLogic

        /// <summary>
        /// Called when a remote seat takes its turn: the seat is stored before the refreshes, since
        /// PlayerPresenceUpdated only refreshes players once CurrentPlayerSeat is set.
        /// </summary>
        public override void DistantPlayerTurn(DistantPlayerSeat distantPlayerSeat)
        {
            CurrentPlayerSeat = distantPlayerSeat;
            RefreshPlayers();

            GameViewManager.GameView.RefreshBoard(true, true);

            CoroutineManager.StartCoroutine(GameViewManager.GameView.StartGame());
        }

        /// <summary>
        /// Commits the final state, then reports each player's outcome to the server. Winners get
        /// code 2, whether alive or dead; living losers get 1 and dead losers get 0.
        /// </summary>
        public override void GameOver(GameOverType gameOverType)
        {
            base.GameOver(gameOverType);

            DistantGameplayComponent.CommitAction();

            List<Player> winnersAlive = new List<Player>();
            List<Player> winnersDead = new List<Player>();
            List<Player> losersAlive = new List<Player>();
            List<Player> losersDead = new List<Player>();

            GetGameOverPlayersLists(gameOverType, winnersAlive, winnersDead, losersAlive, losersDead);

            List<Tuple<int, int>> OutcomeList = new List<Tuple<int, int>>();
            OutcomeList.AddRange(winnersAlive.ConvertAll(p => new Tuple<int, int>(p.Index, 2)));
            OutcomeList.AddRange(winnersDead.ConvertAll(p => new Tuple<int, int>(p.Index, 2)));
            OutcomeList.AddRange(losersAlive.ConvertAll(p => new Tuple<int, int>(p.Index, 1)));
            OutcomeList.AddRange(losersDead.ConvertAll(p => new Tuple<int, int>(p.Index, 0)));

            ServerConnection.GameOverRequest(
                Persistence.CurrentGameDetails.game_id,
                OutcomeList,
                GameState,
                Persistence.CurrentGameDetails.configuration.rated);
        }

        /// <summary>
        /// Only sets the state; unlike GameOver, nothing is committed or reported.
        /// </summary>
        public void SetGameOver()
        {
            State = BangStates.GameOver;
        }

        /// <summary>
        /// Runs the base selection first, then tells the other seats about each card the local
        /// player took, half a second apart.
        /// </summary>
        public override IEnumerator SelectCardAndHideCarousel(List<Card> selectedCards, CardZone toCardZone, Player toPlayer, bool moveCardToCenterTable, bool hideMiniCarousel, bool refreshBoard, List<CardAction> stackActions)
        {
            // Visibility is read before the base call, because the base call may hide the
            // carousel.
            bool wasVisible = GameViewManager.GameView.IsLargeCarouselVisible();
            yield return base.SelectCardAndHideCarousel(selectedCards, toCardZone, toPlayer, moveCardToCenterTable, hideMiniCarousel, refreshBoard, stackActions);
            if (toPlayer.IsLocalPlayer)
            {
                /// Send carousel card loot in multiplayer mode
                bool hasTarget = false;
                // A separate target exists only when someone other than the receiver is targeted
                // and the cards go to a Hand.
                if (TargetPlayer != null && TargetPlayer != toPlayer && toCardZone == CardZone.Hand)
                {
                    hasTarget = true;
                }

                foreach (Card card in selectedCards)
                {
                    // With a target and a visible carousel, onlookers receive the move with
                    // forceShowBack set and the target receives it normally. With a target but no
                    // carousel, nothing is sent.
                    if (hasTarget && wasVisible)
                    {
                        SendMessageCardMoving(CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayerAndTarget, card, toCardZone, moveCardToCenterTable, true);
                        SendMessageCardMoving(CurrentPlayer.Index, MessageReceiver.TargetPlayer, card, toCardZone, moveCardToCenterTable);
                    }
                    else if (!hasTarget)
                    {
                        SendMessageCardMoving(CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer, card, toCardZone, moveCardToCenterTable);
                    }
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        #region GameView Calls

        /// <summary>
        /// Sending happens inside the iterator, so the message goes out only when the coroutine is
        /// first stepped, just before the base animation.
        /// </summary>
        protected override IEnumerator BeginShoot(int targetPlayerId)
        {
            SendMessage(BangMessageType.BeginShoot, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer);
            yield return base.BeginShoot(targetPlayerId);
        }

        public override IEnumerator ChangeLife(int targetPlayerId, int lifeAmount, bool isAnimationHit = false)
        {
            // Data is lifeAmount followed by 1 or 0 for isAnimationHit, the order MessageReceived
            // reads.
            SendMessage(BangMessageType.ChangeLife, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer, lifeAmount, isAnimationHit ? 1 : 0);
            yield return base.ChangeLife(targetPlayerId, lifeAmount, isAnimationHit);
        }

        protected override IEnumerator EndShoot(int targetPlayerId, bool targetPlayerAvoidBullet)
        {
            SendMessage(BangMessageType.EndShoot, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer, targetPlayerAvoidBullet ? 1 : 0);
            yield return base.EndShoot(targetPlayerId, targetPlayerAvoidBullet);
        }

        protected override IEnumerator HideJail(int targetPlayerId)
        {
            SendMessage(BangMessageType.HideJail, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer);
            yield return base.HideJail(targetPlayerId);
        }

        protected override IEnumerator KillPlayer(int targetPlayerId)
        {
            SendMessage(BangMessageType.KillPlayer, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer);
            yield return base.KillPlayer(targetPlayerId);
        }

        protected override IEnumerator PlayAnimation(int targetPlayerId, PlayerAnimation playerAnimation)
        {
            SendMessage(BangMessageType.PlayAnimation, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer, (int)playerAnimation);
            yield return base.PlayAnimation(targetPlayerId, playerAnimation);
        }

        protected override IEnumerator ShowJail(int targetPlayerId)
        {
            SendMessage(BangMessageType.ShowJail, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer);
            yield return base.ShowJail(targetPlayerId);
        }

        /// <summary>
        /// Like the overrides below, this is not an iterator, so the message is sent as soon as the
        /// method is called, even before the returned coroutine runs.
        /// </summary>
        protected override IEnumerator EquipWeapon(DataWeapon dataWeapon)
        {
            // Receivers find the weapon in the Reserve of the player named here, so
            // CurrentPlayer.Index is sent as the target.
            SendMessage(BangMessageType.EquipWeapon, CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer);
            return base.EquipWeapon(dataWeapon);
        }

		public override IEnumerator ShowAbility(int targetPlayerId)
        {
            SendMessage(BangMessageType.ShowAbility, targetPlayerId, MessageReceiver.AllExceptCurrentPlayer);
            return base.ShowAbility(targetPlayerId);
        }

        /// <summary>
        /// Encodes the slot-machine source into three ints. Mode 1 carries the card's zone and
        /// index; mode 2 carries the player's index and leaves data[2] at 0. A null activatedCard
        /// requires a non-null player.
        /// </summary>
        public override IEnumerator ShowSlotMachine(Card activatedCard = null, Player player = null)
        {
            int[] data = new int[3];
            if (activatedCard != null)
            {
                data[0] = 1;
                data[1] = (int)activatedCard.Zone;
                data[2] = activatedCard.Index;
            }
            else
            {
                data[0] = 2;
                data[1] = player.Index;
            }
            SendMessage(BangMessageType.ShowSlotMachine, CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer, data);
            return base.ShowSlotMachine(activatedCard, player);
        }

        public override IEnumerator HideSlotMachine(bool moveCardToPlayer)
        {
            SendMessage(BangMessageType.HideSlotMachine, CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer, moveCardToPlayer ? 1 : 0);
            return base.HideSlotMachine(moveCardToPlayer);
        }

        public override IEnumerator ShowCardSlotMachine(Card cardToShow, bool isSuccess)
        {
            // Data is the success flag first and the card id second; receivers use the id to find
            // the card.
            SendMessage(BangMessageType.ShowCardSlotMachine, CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer, isSuccess ? 1 : 0, cardToShow.Id);
            return base.ShowCardSlotMachine(cardToShow, isSuccess);
        }

        public override IEnumerator DynamiteExplosion()
        {
            SendMessage(BangMessageType.DynamiteExplosion, CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer);
            return base.DynamiteExplosion();
        }

        #endregion

        #region GameView Moving Calls

        /// <summary>
        /// The recipient is the target player id, so receivers move the card to that player's
        /// Reserve.
        /// </summary>
        public override IEnumerator MoveCardToReserve(Card card, int targetPlayerId)
        {
            SendMessageCardMoving(targetPlayerId, MessageReceiver.AllExceptCurrentPlayer, card, CardZone.Reserve);
            return base.MoveCardToReserve(card, targetPlayerId);
        }

        public override IEnumerator MoveCardToHand(Card card, int targetPlayerId, bool moveCardToCenterTable)
        {
            SendMessageCardMoving(targetPlayerId, MessageReceiver.AllExceptCurrentPlayer, card, CardZone.Hand, moveCardToCenterTable);
            return base.MoveCardToHand(card, targetPlayerId, moveCardToCenterTable);
        }

        public override IEnumerator MoveCardToActive(Card card)
        {
            SendMessageCardMoving(CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer, card, CardZone.ActiveCard);
            return base.MoveCardToActive(card);
        }

        public override IEnumerator MoveCardToDiscard(Card card, bool moveCardToCenterTable)
        {
            SendMessageCardMoving(CurrentPlayer.Index, MessageReceiver.AllExceptCurrentPlayer, card, CardZone.Discard, moveCardToCenterTable);
            return base.MoveCardToDiscard(card, moveCardToCenterTable);
        }

        /// <summary>
        /// Packs seven ints in the order the CardMoving case unpacks them; the source zone is the
        /// card's zone before the move.
        /// </summary>
        private void SendMessageCardMoving(int targetPlayerId, MessageReceiver messageReceiver, Card card, CardZone toCardZone, bool moveCardToCenterTable = false, bool forceShowBack = false)
        {
            Debug.Log(string.Format("SendMessageCardMoving : {0} - forceShowBack : {1}", messageReceiver, forceShowBack));
            SendMessage(BangMessageType.CardMoving, targetPlayerId, messageReceiver, card.Id, card.PlayerIndex, card.Index, (int)card.Zone, (int)toCardZone, moveCardToCenterTable ? 1 : 0, forceShowBack ? 1 : 0);
        }

        /// <summary>
        /// Stamps the message with a copy of the current GameState and CurrentPlayer.Index as
        /// sender, then picks the recipient ids from messageReceiver.
        /// </summary>
        private void SendMessage(BangMessageType messageType, int targetPlayerId = 0, MessageReceiver messageReceiver = MessageReceiver.AllExceptCurrentPlayer, params int[] messageData)
        {
            Debug.Log (string.Format("SendMessage : {0} - {1}", messageType, string.Join(", ", messageData)));
            BangMessage message = new BangMessage(GameState, messageType, CurrentPlayer.Index, targetPlayerId, messageData);

            List<int> playersId = null;

            // A receiver value not listed here leaves playersId null, and null is passed to the
            // multicast request.
            if (messageReceiver == MessageReceiver.CurrentPlayer)
            {
                playersId = new List<int> { CurrentPlayer.Index };
            }
            else if (messageReceiver == MessageReceiver.All)
            {
                playersId = GetPlayersId();
            }
            else if (messageReceiver == MessageReceiver.AllExceptCurrentPlayer)
            {
                playersId = GetPlayersId(CurrentPlayer.Index);
            }
            else if (messageReceiver == MessageReceiver.AllExceptCurrentPlayerAndTarget)
            {
                // Both the current player and the target are excluded; for example, seats 1..4
                // with current 1 and target 3 give [2, 4].
                playersId = GetPlayersId(CurrentPlayer.Index, TargetPlayer.Index);
            }
            else if (messageReceiver == MessageReceiver.TargetPlayer)
            {
                playersId = new List<int> { TargetPlayer.Index };
            }

            ServerConnection.MultiCastDataRequest(Persistence.CurrentGameDetails.game_id, playersId, message);
        }
        #endregion

        /// <summary>
        /// The server confirmation depends on the state reached: outcome confirmations after
        /// GameOutcome and abort confirmations after GameAborted. The lobby is shown in every case.
        /// </summary>
        public override void ShowLobbyView()
        {
            if (State == BangStates.GameOutcome)
            {
                ServerConnection.GameOutcomeConfirmationRequest(Persistence.CurrentGameDetails.game_id, Persistence.ConnectedPlayer.id);
            }
            else if (State == BangStates.GameAborted)
            {
                ServerConnection.GameAbortedConfirmationRequest(Persistence.CurrentGameDetails.game_id, Persistence.ConnectedPlayer.id);
            }

            base.ShowLobbyView();
        }

        /// <summary>
        /// Only sends the request; state changes are left to whatever the server answers.
        /// </summary>
        public void Forfeit()
        {
            ServerConnection.GameForfeitRequest(Persistence.CurrentGameDetails.game_id);
        }

        public override void LeaveGame()
        {
            // After game over, the outcome is confirmed before the game is left.
            if (State == BangStates.GameOver)
            {
                DistantGameplayComponent.SendGameOutcomeConfirmation();
            }
            // Compares enum values, so leaving is sent only once the connection has reached
            // GameLogicInitialized or a later state.
            if (ServerConnection.ConnectionState >= ConnectionState.GameLogicInitialized)
            {
                DistantGameplayComponent.LeaveGame();
            }
            base.LeaveGame();
        }

        #endregion

        #region Engine Calls

        #region Game logic displays

        /// <summary>
        /// Commits first so the state carried by the NextPlayer message is the committed one. All
        /// seats are included here, unlike most messages.
        /// </summary>
        public override void NextPlayer()
        {
            DistantGameplayComponent.CommitAction();
            SendMessage(BangMessageType.NextPlayer, 0, MessageReceiver.All);
        }

        public override void ChangePlayerRoleGuessed(int localPlayer, int targetPlayer, PlayerRole guessedPlayerRole)
        {
            base.ChangePlayerRoleGuessed(localPlayer, targetPlayer, guessedPlayerRole);
            // Player guesses on local device are always up to date but not on other devices until action is commited
            // For committed action, update done by next line SendMessage(...), for uncommitted, don't commit yet, will 
            // commit latter with the next commited action
            if (LocalPlayer.IsMainPlayer) {
                // Commit action for main player only because his device triggers the action
                DistantGameplayComponent.CommitAction();
            } else {
                // A non-main device sends only to the current player, whose device merges the
                // guess row and commits it in MessageReceived.
                SendMessage(BangMessageType.PlayerRoleGuessed, LocalPlayer.Index, MessageReceiver.CurrentPlayer);
            }
        }

        #endregion

        #region Create Event

        /// <summary>
        /// Each CreateEvent override below lets the base record the event and then commits at once,
        /// so other devices see every event as soon as it exists.
        /// </summary>
        public override void CreateEventStartPlayerTurn()
        {
            base.CreateEventStartPlayerTurn();
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventDrawCardFromDiscard()
        {
            base.CreateEventDrawCardFromDiscard();
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventDrawCards(int targetPlayerId, int quantity, List<Card> selectedCards = null)
        {
            base.CreateEventDrawCards(targetPlayerId, quantity, selectedCards);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventPutCardInReserve(Card card)
        {
            base.CreateEventPutCardInReserve(card);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventPlayCard(int targetPlayerId, Card card)
        {
            base.CreateEventPlayCard(targetPlayerId, card);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventPlayCardOnPlayer(int targetPlayerId, Card card, bool removeCard)
        {
            base.CreateEventPlayCardOnPlayer(targetPlayerId, card, removeCard);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventGiveCard(Card card, CardZone cardZoneTo, int targetPlayerId)
        {
            base.CreateEventGiveCard(card, cardZoneTo, targetPlayerId);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventStealCard(int fromPlayerId, int toPlayerId, Card card)
        {
            base.CreateEventStealCard(fromPlayerId, toPlayerId, card);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventDiscardCards(List<Card> cardsToDiscard, int targetPlayerId)
        {
            base.CreateEventDiscardCards(cardsToDiscard, targetPlayerId);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventEndOfAction(bool isEndOfCard)
        {
            base.CreateEventEndOfAction(isEndOfCard);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventPlayerChangeLife(int targetPlayerLocalId, int quantity)
        {
            base.CreateEventPlayerChangeLife(targetPlayerLocalId, quantity);
            DistantGameplayComponent.CommitAction();
        }

        public override void CreateEventDrawCardSlotMachine(int targetPlayerId)
        {
            base.CreateEventDrawCardSlotMachine(targetPlayerId);
            DistantGameplayComponent.CommitAction();
        }

        /// <summary>
        /// No commit here; GameOver commits once the outcome is known.
        /// </summary>
        public override void CreateEventGameOver(GameOverType gameOverType)
        {
            base.CreateEventGameOver(gameOverType);
        }

        #endregion

        #endregion
        
        /// <summary>
        /// Removes the handlers that Init added, so a disposed instance no longer reacts to the
        /// shared ServerConnection.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            ServerConnection.ReconnectedToServerEvent -= ServerConnection_ReconnectedToServerEvent;
            ServerConnection.DisconnectedFromServerEvent -= ServerConnection_DisconnectedFromServerEvent;

            DistantGameplayComponent.Dispose();
        }

    }
}
