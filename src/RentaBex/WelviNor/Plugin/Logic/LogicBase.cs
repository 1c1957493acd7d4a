/*
 * Holds the two collaborators every logic object is built with: the server connection it sends
 * through and the persistence it reads and writes. Only subclasses can replace them after
 * construction.
 */
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Manager.Persistence;
using RentaBex.WelviNor.Plugin.Network;

namespace RentaBex.WelviNor.Plugin.Logic
{
    /// <summary>Base of the logic objects: the server connection and the persistence they work with.</summary>
    public abstract class LogicBase<TGameState> where TGameState : GameStateBase
    {
        public ServerConnection ServerConnection { get; protected set; }

        public IPersistence<TGameState> Persistence { get; protected set; }

        public bool LogEnabled { get; set; }

        /// <summary>
        /// Arguments are stored as given, with no null check.
        /// </summary>
        protected LogicBase(ServerConnection serverConnection, IPersistence<TGameState> persistence)
        {
            ServerConnection = serverConnection;
            Persistence = persistence;
        }
    }
}
