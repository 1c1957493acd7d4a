using System.Collections.Generic;
using com.zenmerix;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Domain.GameState;

namespace RentaBex.WelviNor.Plugin.Manager.Persistence
{
    /// <summary>What the logic keeps between scenes: the player, the game and its state.</summary>
    public interface IPersistence<TGameState> where TGameState : GameStateBase
    {
        /// <summary>
        /// This is com.zenmerix's Player, the same type that ServerConnection's buddy and ignore
        /// lists carry.
        /// </summary>
        Player ConnectedPlayer { get; set; }

        IGameDetails CurrentGameDetails { get; set; }

        GameType GameType { get; set; }

        List<int> InvitationAcceptedByPlayers { get; set; }

        TGameState GameState { get; set; }

        bool IsTutorial();
    }
}
