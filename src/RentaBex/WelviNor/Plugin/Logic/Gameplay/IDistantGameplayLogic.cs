/*
 * Declares what a game played through the game server exposes beyond its state and engine: a
 * settable link back to its DistantGameplayComponent, and server news (status reports, presence
 * changes, aborts, players quitting or joining, messages, state replacement) taken as method
 * calls. Six of these methods are paired with an event carrying the same kind of data, so other
 * objects can subscribe to what the logic is told. GameStart, UpdateNextPlayer, MessageReceived
 * and ReplaceGameState have no matching event.
 */
using System;
using System.Collections.Generic;
using com.zenmerix.async;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Logic.Engine;

namespace RentaBex.WelviNor.Plugin.Logic.Gameplay
{
    /// <summary>The logic of a game played through the game server: what its DistantGameplayComponent calls back.</summary>
    public interface IDistantGameplayLogic<TGameState, TGameEngine, TMessage> : IGameplayLogic<TGameState, TGameEngine>
        where TGameState : GameStateBase
        where TGameEngine : IGameEngine
        where TMessage : IMessage
    {
        DistantGameplayComponent<TGameState, TGameEngine, TMessage> DistantGameplayComponent { get; set; }

        event Action<List<IPlayerSeat>, List<IPlayerSeat>> PlayerPresenceUpdatedEvent;

        event Action<StatusReport> RefreshGameStatusEvent;

        event Action<GameAbortedRequest> GameAbortedEvent;

        event Action<IPlayerSeat, PlayerTimeoutRequest.PlayerStatus> LocalPlayerQuitGameEvent;

        event Action<IPlayerSeat, PlayerTimeoutRequest.PlayerStatus> OtherPlayerQuitGameEvent;

        event Action<IPlayerSeat> PlayerJoinGameEvent;

        /// <summary>The game starts being played (its state is set).</summary>
        void GameStart();

        /// <summary>Gives the turn to the first of <paramref name="nextPlayers"/>.</summary>
        void UpdateNextPlayer(List<int> nextPlayers, bool canPlayAI);

        void RefreshGameStatus(StatusReport statusReport);

        void PlayerPresenceUpdated(List<IPlayerSeat> playersReconnected, List<IPlayerSeat> playersDisconnected);

        void GameAborted(GameAbortedRequest gameAbortedRequest);

        void LocalPlayerQuitGame(IPlayerSeat playerSeat, PlayerTimeoutRequest.PlayerStatus playerStatus);

        void OtherPlayerQuitGame(IPlayerSeat playerSeat, PlayerTimeoutRequest.PlayerStatus playerStatus);

        /// <summary>
        /// Takes the concrete DistantPlayerSeat, while PlayerJoinGameEvent carries only an
        /// IPlayerSeat.
        /// </summary>
        void PlayerJoinGame(DistantPlayerSeat distantPlayerSeat);

        void MessageReceived(TMessage message);

        void ReplaceGameState(TGameState gameState, bool canTruncateGameState);
    }
}
