// Unity's part around the game: the player starts the first scene and runs frames; the user presses the buttons.
//   dotnet run --project example                     boots 0_StartAnimation to the main menu
//   dotnet run --project example -- solo [players] [seed] [robot] [log]
//                                                    plays a local game from the Solo button to game over
//                                                    (robot: presses the local slot's type button, which the game hides for
//                                                    the user's slot, so the seat stays the user's; log: the game's own log)
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Bang.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The scene table is filled only here, so this has to run before any scene is loaded,
            // the online run's included.
            Scenes.Register();
            if (args.Length > 0 && args[0] == "online")
                return OnlineRun.Play(args);
            if (!Start.Boot())
                return 1;
            Start.PrintMainMenu();
            if (args.Length > 0 && args[0] == "tutorial")
                return TutorialRun.Play(args.Length > 1 ? args[1] : null) ? 0 : 1;
            if (args.Length == 0 || args[0] != "solo")
                return 0;

            // A players argument that does not parse falls back to 4; a parsed count is not
            // checked against a range here.
            int players = args.Length > 1 && int.TryParse(args[1], out int count) ? count : 4;
            // Masking with 0xFFFF keeps the default seed between 0 and 65535; it is printed so the
            // same seed can be given again.
            int seed = args.Length > 2 && int.TryParse(args[2], out int number) ? number : Environment.TickCount & 0xFFFF;
            // "robot" and "log" count in any position; in the players or seed position they fail
            // to parse, so that value takes its default.
            bool robotSeat = args.Contains("robot");
            Start.GameLog = args.Contains("log");
            Console.WriteLine($"Solo game: {players} players, seed {seed}{(robotSeat ? ", a robot asked for the local seat" : "")}");
            return Start.PlaySolo(players, seed, robotSeat) ? 0 : 1;
        }
    }
}
