/*
 * Runs a Bang game on one device. Init picks where the game state comes from: a fresh tutorial, a
 * debug session, a pass-and-play save, or a saved game whose seats may need rebuilding from its
 * first event. Every branch then ends with GameStart, NextPlayer and RefreshActiveCard. NextPlayer
 * writes the state to a save file on each turn change unless a tutorial is running, and role
 * guesses are saved too. Saving and deleting both build the file name from the game's creation
 * timestamp, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Domain.Events;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Persistence;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Manager.Save;
using Sirenix.OdinInspector;
using UnityEngine;

namespace RentaBex.Bang.Logic.Gameplay
{
    [Serializable]
    public class BangLocalGameplayLogic : BangGameplayLogicBase
    {
        /// <summary>
        /// Number of TurnEndedEvent entries present when a saved game was loaded; only the last
        /// Init branch sets it, so in the other branches it stays 0.
        /// </summary>
        private int _countEventOnLoading;

        public BangLocalGameplayLogic() : base(null, null)
        {
        }

        public BangLocalGameplayLogic(BangPersistence persistence) : base(null, persistence)
        {
        }

        public override void Init()
        {
            base.Init();

            if (Persistence.IsTutorial())
            {
                DebugManager.Instance.Initialize();

                GameState.NextPlayers = GameState.PlayerSeats.ConvertAll(ps => ps.LocalId);

                InitEncryptedGuessedPlayerRoles();

                TutorialManager.Instance.InitTutorial();

                // Marking the game as LocalTutorial makes NextPlayer skip saving, and the state is
                // stored back on the persistence object.
                Persistence.GameType = GameType.LocalTutorial;
                Persistence.GameState = GameState;
            }
            else if (DebugManager.Instance.IsInDebugMode)
            {
                DebugManager.Instance.Initialize();

                if (DebugManager.Instance.IsDebugFromSaveFile)
                {
                    TruncateLoadedGameState();
                }
                else
                {
                    GameState.NextPlayers = GameState.PlayerSeats.ConvertAll(ps => ps.LocalId);

                    InitEncryptedGuessedPlayerRoles();

                    if (DebugManager.Instance.DebugMode.SheriffStarts)
                    {
                        ComputePlayerOrder();
                    }
                }
            }
            else if (Persistence.GameType == GameType.PassAndPlay)
            {
                GameState = Persistence.GameState;

                InitEncryptedGuessedPlayerRoles();

                ComputePlayerOrder();
            }
            else
            {
                GameState = Persistence.GameState;

                // IsGameJustLoaded compares against this snapshot, so it stays true until a new
                // turn ends.
                _countEventOnLoading = GameState.Events.FindAll(e => e is TurnEndedEvent).Count;

                if (GameState.PlayerSeats.Count == 0)
                {
                    // Seats are rebuilt from the first event's player parameters and numbered from
                    // 1, because seat++ hands out the value before incrementing.
                    var gameInitializationEvent = ListExtension.First(GameState.Events) as GameInitializationEvent;
                    var seat = 1;
                    GameState.PlayerSeats =
                        gameInitializationEvent.PlayerParameters.ConvertAll(pp => pp.ToPlayerSeat(seat++));
                }
            }

            GameStart();

            NextPlayer();

            RefreshActiveCard();
        }

        private void ComputePlayerOrder()
        {
            var players = GetPlayers();
            // The order wraps from one past this 0-based position: with 4 players and position 2,
            // i = 0..3 gives Index 3, 4, 1, 2. That starts at the sheriff when each Index equals
            // its list position plus one, and dead players are left out.
            var indexSheriffPlayerStart = players.FindIndex(p => p.Role == PlayerRole.Sheriff);
            GameState.NextPlayers = new List<int>();
            for (var i = 0; i < players.Count; i++)
            {
                var indexPlayer = ((indexSheriffPlayerStart + i) % players.Count) + 1;
                var player = players.Find(p => p.Index == indexPlayer);
                if (!player.IsDead)
                {
                    GameState.NextPlayers.Add(player.Index);
                }
            }
        }

        public override void NextPlayer()
        {
            if (Persistence.GameType != GameType.Tutorial && Persistence.GameType != GameType.LocalTutorial)
            {
                SaveGameLocally();
            }

            UpdateNextPlayer(GameState.NextPlayers, true);
        }

        public override void GameOver(GameOverType gameOverType)
        {
            base.GameOver(gameOverType);

            SetGameOutcome();
        }

        public override bool IsGameJustLoaded()
        {
            return GameState.Events.FindAll(e => e is TurnEndedEvent).Count == _countEventOnLoading;
        }

        public override void ChangePlayerRoleGuessed(int localPlayer, int targetPlayer, PlayerRole guessedPlayerRole)
        {
            base.ChangePlayerRoleGuessed(localPlayer, targetPlayer, guessedPlayerRole);

            SaveGameLocally();
        }

        private void SaveGameLocally()
        {
            // The name uses the creation time in local time, so every save of one game overwrites
            // the same file; DeleteSavedGame depends on producing the identical name.
            SaveManager.SaveGameState(GameState,
                "RentaBex/Bang/bang_" +
                DateTime.Now.UnixTimeStampToDateTime(GameState.CreationDateTime).ToLocalTime().ToString("yyyyMMdd_HHmmss") +
                "_v1.sav");
        }

        [Button]
        private void SaveDebugGameLocally()
        {
            // Events is copied into a new list, so removing the first entry below changes only the
            // debug save and not the running game.
            BangGameState gameState = new BangGameState { Events = new List<IEvent>(GameState.Events), NextPlayers = GameState.NextPlayers, PlayerRoleGuessed = GameState.PlayerRoleGuessed };
            // Creation time is set to the moment of saving, which gives the debug file a fresh
            // timestamped name.
            gameState.LastTurnDateTime = DateTime.Now.ToUniversalTime().DateTimeToUnixTimeStamp();
            gameState.CreationDateTime = gameState.LastTurnDateTime;
            gameState.Events.RemoveAt(0);
            SaveManager.SaveGameState(gameState,
                "RentaBex/Bang/Debug/bang_debug_" +
                DateTime.Now.UnixTimeStampToDateTime(gameState.CreationDateTime).ToLocalTime().ToString("yyyyMMdd_HHmmss") +
                "_v1.sav");
        }

        public void DeleteSavedGame()
        {
            SaveManager.DeleteSavedGame("RentaBex/Bang/bang_" +
               DateTime.Now.UnixTimeStampToDateTime(GameState.CreationDateTime).ToLocalTime().ToString("yyyyMMdd_HHmmss") +
                "_v1.sav");
        }
    }
}
