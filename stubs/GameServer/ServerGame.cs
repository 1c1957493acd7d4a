// Stands in for a game as the game server keeps it: its status report, its lobby password and who forfeited.
using System.Collections.Generic;
using com.zenmerix;
using com.zenmerix.async;

namespace GameServer
{
    public class ServerGame
    {
        public ServerGame(long gameId, GameConfiguration configuration, string password, long createdAt)
        {
            Password = password ?? string.Empty;
            Report = new StatusReport
            {
                game_id = gameId,
                configuration = configuration,
                status = GameStatus.NOT_STARTED,
                game_created_at = createdAt,
            };
        }

        /// <summary>The game as reported to its players; its configuration's data is the last committed game state.</summary>
        public StatusReport Report { get; }

        public string Password { get; }

        public long Id
        {
            get { return Report.game_id; }
        }

        public List<Player> Players
        {
            get { return Report.players; }
        }

        /// <summary>The seat (Player.id) of an account in this game, 0 when it has none.</summary>
        public int SeatOf(int wwwId)
        {
            Player player = Players.Find(p => p.w_w_w_id == wwwId);
            return player != null ? player.id : 0;
        }

        /// <summary>The game as the lobby lists it.</summary>
        public GameDetails Details()
        {
            return new GameDetails { game_id = Id, players = Players, configuration = Report.configuration };
        }

        /// <summary>Gives the players their seats again, 1 to n in the order they came.</summary>
        public void Renumber()
        {
            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].id = i + 1;
            }
        }

        /// <summary>The game starts: each player gets a full clock, the first player is to play.</summary>
        public void Start()
        {
            Report.status = GameStatus.IN_PROGRESS;
            Report.active_player = Report.configuration.first_player;
            Report.clock.Clear();
            foreach (Player player in Players)
            {
                Report.clock.Add(new StatusReport.PlayerClock
                {
                    player_id = player.id,
                    clock = new GameClock { remaining = Report.configuration.timeout * 1000L },
                });
            }
        }
    }
}
