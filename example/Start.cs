// Unity's part while the game runs: the player loads the first scene and runs the frames; the user presses buttons
// (a press is the pointer going down and up on it, as the EventSystem would send) and plays the local seat.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Domain.Events;
using Assets.Code.Manager;
using Assets.Code.Model.UI;
using Assets.Code.View;
using Assets.Code.View.Game.UI;
using RentaBex.Bang.Logic.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Bang.Example
{
    public static class Start
    {
        private static int Seconds(float seconds) => (int)(seconds / EngineLoop.FrameTime) + 1;

        /// <summary>Loads the first scene and runs frames until the main menu has played its animation.</summary>
        public static bool Boot()
        {
            SceneManager_LoadFirstScene();
            if (!EngineLoop.RunUntil(() => MainMenuView.Instance != null && Tools.IsSceneLoaded(LoadingView.SceneName), Seconds(10)))
                return false;
            // On the first boot StartAnimationView does not start the menu's animation (it does when the menu loads later):
            // the intro scene's animation does, once the menu is there.
            EngineLoop.Frame();
            MainMenuView.Instance.OnLoad();
            EngineLoop.Run(Seconds(4));
            return true;
        }

        private static void SceneManager_LoadFirstScene() => UnityEngine.SceneManagement.SceneManager.LoadScene(StartAnimationView.SceneName);

        public static void PrintMainMenu()
        {
            MainMenuView.UI ui = MainMenuView.Instance.ui;
            Console.WriteLine("Main menu:");
            foreach (var (name, button) in new[] { ("Solo", ui.SoloButton), ("Multiplayer", ui.MultiplayerButton), ("Tutorial", ui.TutorialButton), ("Exit", ui.ExitButton) })
                Console.WriteLine($"  {name,-12} {(button.gameObject.activeInHierarchy ? "shown" : "hidden")}, {(button.interactable ? "on" : "off")}");
        }

        /// <summary>The user's press on a button: nothing happens if it is hidden or off.</summary>
        public static bool Press(ButtonExtended button)
        {
            if (!button.gameObject.activeInHierarchy || !button.IsInteractable())
                return false;
            var pointer = new PointerEventData();
            pointer.hovered.Add(button.gameObject);
            button.OnPointerDown(pointer);
            button.OnPointerUp(pointer);
            return true;
        }

        /// <summary>Solo, the local game panel, a robot per extra player, Launch; then the game to its end.</summary>
        public static bool PlaySolo(int players, int seed, bool robotSeat)
        {
            if (!CreateLocalGame(players, robotSeat))
                return false;
            UnityEngine.Random.InitState(seed);
            Press(SaloonView.Instance.ui.LocalCreateGamePanel.ui.LaunchGameButton);
            if (!EngineLoop.RunUntil(() => GameplayManager.GameplayLogic != null && Tools.IsSceneLoaded(GameView.SceneName), Seconds(20)))
                return false;
            return PlayToGameOver(Seconds(3600));
        }

        public static bool CreateLocalGame(int players, bool robotSeat)
        {
            Press(MainMenuView.Instance.ui.SoloButton);
            if (!EngineLoop.RunUntil(() => SaloonView.Instance != null && SaloonView.Instance.ui.LocalGamePanel.Visibility == Visibility.Visible, Seconds(20)))
                return false;
            SaloonView.Instance.ui.LocalGamePanel.ShowNext();
            LocalCreateGamePanel panel = SaloonView.Instance.ui.LocalCreateGamePanel;
            if (!EngineLoop.RunUntil(() => panel.Visibility == Visibility.Visible, Seconds(5)))
                return false;
            for (int i = 1; i < players; i++)
            {
                Press(panel.ui.AddRobotButton);
                EngineLoop.Run(Seconds(0.6f));
            }
            if (robotSeat)
                panel.uiPanel.LocalPlayerSlotUI.ChangePlayerType();
            Console.WriteLine($"Launch: {(panel.ui.LaunchGameButton.interactable ? "on" : "off")}");
            return true;
        }

        /// <summary>Runs frames, playing the local seat with the board's buttons, until the game is over.</summary>
        public static bool PlayToGameOver(int maxFrames)
        {
            var view = (GameView)GameViewManager.GameView;
            BangGameplayLogicBase logic = GameplayManager.GameplayLogic;
            int shownEvents = 0;
            var dead = new HashSet<int>();
            bool over = EngineLoop.RunUntil(() =>
            {
                for (; shownEvents < logic.GameState.Events.Count; shownEvents++)
                    Console.WriteLine($"  event {shownEvents + 1}: {Describe(logic.GameState.Events[shownEvents])}");
                if (logic.GameState.Events.Count > 1)
                    foreach (var player in logic.GetPlayers().Where(p => p.IsDead && dead.Add(p.Index)))
                        Console.WriteLine($"  dead: player {player.Index} ({player.Role})");
                if (logic.GameState.Events.Any(e => e is GameOverEvent))
                    return true;
                PlayLocalSeat(view, logic);
                return false;
            }, maxFrames);
            if (!over)
            {
                Console.WriteLine($"No game over after {Time.time:0} s of game time{(EngineLoop.QuitRequested ? " (the application quit)" : "")}; state {logic.State}");
                return false;
            }
            var gameOver = (GameOverEvent)logic.GameState.Events.Last(e => e is GameOverEvent);
            Console.WriteLine($"Game over: {gameOver.GameOverType}");
            EngineLoop.Run(Seconds(2));
            return true;
        }

        private static string Describe(object e) =>
            e.GetType().Name + " " + string.Join(", ", e.GetType().GetProperties().Where(p => p.Name != "Time" && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + Show(p.GetValue(e))).Concat(e.GetType().GetFields().Select(f => f.Name + "=" + Show(f.GetValue(e)))));

        private static string Show(object value) => value is System.Collections.IEnumerable list && !(value is string)
            ? "[" + string.Join(" ", list.Cast<object>()) + "]"
            : value?.ToString() ?? "-";

        /// <summary>What the user does with the board's buttons, at most one press a frame.</summary>
        private static void PlayLocalSeat(GameView view, BangGameplayLogicBase logic)
        {
            GameView.UI ui = view.ui;
            TurnPopup popup = ui.MessagePopup;
            if (popup.Visibility == Visibility.Visible && (Press(popup.ui.OKButtonStartTurn) || Press(popup.ui.OKButton) || Press(popup.ui.YesButton)))
                return;
            if (ui.LargeCarouselCanvasGroup.gameObject.activeInHierarchy && ui.ApplyActionButton.gameObject.activeInHierarchy)
            {
                Carousel carousel = ui.LargeCarousel;
                bool takeTheHit = carousel.SelectionMode == SelectionMode.LoseLife || (carousel.SelectionMode == SelectionMode.Discard && !carousel.IsSelectionMandatory);
                if (!takeTheHit && carousel.Cards.Count > 0 && !carousel.Cards.Any(c => c.IsHighlighted))
                    carousel.Cards[0].Highlight();
                Press(ui.ApplyActionButton);
                return;
            }
            PlayerUI inRange = ui.PlayersUI.FirstOrDefault(p => p.IsInRange && p.Player != null);
            if (logic.State == BangStates.ChoosePlayer && inRange != null)
            {
                view.PickPlayer(inRange);
                return;
            }
            if (logic.State == BangStates.MainTurn && logic.CurrentPlayer != null && logic.CurrentPlayer.IsLocalPlayer)
                Press(ui.EndTurnButton);
        }
    }
}
