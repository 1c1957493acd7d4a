using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Logic.Engine;

namespace RentaBex.WelviNor.Plugin.Logic.Gameplay
{
    /// <summary>The logic of a game being played: its state and the engine that reads it.</summary>
    public interface IGameplayLogic<TGameState, TGameEngine>
        where TGameState : GameStateBase
        where TGameEngine : IGameEngine
    {
        /// <summary>
        /// Settable, so callers can swap the state or engine in place without making a new logic
        /// object.
        /// </summary>
        TGameState GameState { get; set; }

        TGameEngine GameEngine { get; set; }
    }
}
