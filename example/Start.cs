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
        /// <summary>Whether the game's own log (the logic's and the robots' reasoning) goes to the console while a game runs.</summary>
        public static bool GameLog;

        /// <summary>
        /// Rounds down and adds one, so a span always gets at least one frame; with a frame time of
        /// 0.25 s, 1 s gives 4 + 1 = 5 frames.
        /// </summary>
        private static int Seconds(float seconds) => (int)(seconds / EngineLoop.FrameTime) + 1;

        /// <summary>Loads the first scene and runs frames until the main menu has played its animation.</summary>
        public static bool Boot()
        {
            SceneManager_LoadFirstScene();
            // Fails if 10 s of frames pass without both the menu instance and the loading scene.
            if (!EngineLoop.RunUntil(() => MainMenuView.Instance != null && Tools.IsSceneLoaded(LoadingView.SceneName), Seconds(10)))
                return false;
            // On the first boot StartAnimationView does not start the menu's animation (it does when the menu loads later):
            // the intro scene's animation does, once the menu is there.
            EngineLoop.Frame();
            MainMenuView.Instance.OnLoad();
            // Four seconds let the menu's animation play before any press.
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
            // IsInteractable also takes the canvas groups above the button into account.
            if (!button.gameObject.activeInHierarchy || !button.IsInteractable())
                return false;
            var pointer = new PointerEventData();
            pointer.hovered.Add(button.gameObject);
            button.OnPointerDown(pointer);
            button.OnPointerUp(pointer);
            return true;
        }

        /// <summary>The user's press on a popup's validate button, or its cancel button.</summary>
        public static bool Press(Popup popup, bool validate) =>
            Press((ButtonExtended)(validate ? popup.uiStandard.ValidateButton : popup.uiStandard.CancelButton));

        /// <summary>Solo, the local game panel, a robot per extra player, Launch; then the game to its end.</summary>
        public static bool PlaySolo(int players, int seed, bool robotSeat)
        {
            if (!CreateLocalGame(players, robotSeat))
                return false;
            // The seed is set just before Launch, so only random draws from here on follow it; the
            // slot setup before it does not.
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
            // Found by name: Scenes.Button names the child "NewGameButton".
            Press(SaloonView.Instance.ui.LocalGamePanel.transform.Find("NewGameButton").GetComponent<ButtonExtended>());
            LocalCreateGamePanel panel = SaloonView.Instance.ui.LocalCreateGamePanel;
            if (!EngineLoop.RunUntil(() => panel.Visibility == Visibility.Visible, Seconds(5)))
                return false;
            // the panel shows the players of the last local game: a robot more, or a slot's delete button, until there are as many as asked
            List<PlayerSlotUI> slots = panel.uiPanel.PlayerSlotUICache;
            // The visible cache slots plus the local slot make the seat count; if a press is
            // refused, for example when the add button is off, the method returns false.
            while (slots.Count(s => s.IsVisible()) + 1 != players)
            {
                if (!Press(slots.Count(s => s.IsVisible()) + 1 < players ? panel.ui.AddRobotButton : slots.Last(s => s.IsVisible()).ui.DeleteButton))
                    return false;
                // Each press is followed by 0.6 s of frames before the slots are counted again.
                EngineLoop.Run(Seconds(0.6f));
            }
            // the local slot's type button: the slot shows it for robots only, so a user cannot make the local seat a robot
            if (robotSeat && !Press(panel.uiPanel.LocalPlayerSlotUI.ui.PlayerTypeIcon.GetComponent<ButtonExtended>()))
                Console.WriteLine("The local slot's type button is hidden: the local seat stays a user's");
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
            int turns = 0, turnsSaved = 0;
            bool log = Debug.LogToConsole;
            // The caller's log setting is put back once the game ends or runs out of frames.
            Debug.LogToConsole = GameLog;
            bool over = EngineLoop.RunUntil(() =>
            {
                for (; shownEvents < logic.GameState.Events.Count; shownEvents++)
                {
                    Console.WriteLine($"  event {shownEvents + 1}: {Describe(logic.GameState.Events[shownEvents])}");
                    // the local game saves itself when a turn ends, before the next one starts
                    if (logic.GameState.Events[shownEvents] is StartOfTurnEvent && shownEvents > logic.GameState.PlayerSeats.Count + 1)
                    {
                        turns++;
                        // A turn change counts as saved if any .sav file exists at that moment.
                        turnsSaved += SavedGames().Length > 0 ? 1 : 0;
                    }
                }
                // a death is the board's tombstone (GameView.KillPlayer), shown once no Beer saved the player
                foreach (PlayerUI slice in view.ui.PlayersUI.Where(p => p.Tombstone.IsVisible && dead.Add(p.Player.Index)))
                    Console.WriteLine($"  dead: player {slice.Player.Index} ({slice.Player.Role})");
                // This check comes after the printing, so the game over event is shown and the
                // seat is not played again.
                if (logic.GameState.Events.Any(e => e is GameOverEvent))
                    return true;
                PlayLocalSeat(view, logic);
                return false;
            }, maxFrames);
            Debug.LogToConsole = log;
            if (!over)
            {
                Console.WriteLine($"No game over after {Time.time:0} s of game time{(EngineLoop.QuitRequested ? " (the application quit)" : "")}; state {logic.State}");
                GameView.UI board = view.ui;
                Console.WriteLine($"  board: popup {board.MessagePopup.Visibility}, large carousel {board.LargeCarousel.Visibility} ({board.LargeCarousel.SelectionMode}, {board.LargeCarousel.Cards.Count} cards, canvas {(board.LargeCarouselCanvasGroup.gameObject.activeInHierarchy ? "shown" : "hidden")}), "
                    + $"apply {(board.ApplyActionButton.gameObject.activeInHierarchy ? "shown" : "hidden")}/{(board.ApplyActionButton.interactable ? "on" : "off")}, end turn {(board.EndTurnButton.gameObject.activeInHierarchy ? "shown" : "hidden")}/{(board.EndTurnButton.interactable ? "on" : "off")}");
                return false;
            }
            var gameOver = (GameOverEvent)logic.GameState.Events.Last(e => e is GameOverEvent);
            Console.WriteLine($"Game over: {gameOver.GameOverType}");
            var winnersAlive = new List<Assets.Code.Model.Player>();
            var winnersDead = new List<Assets.Code.Model.Player>();
            logic.GetGameOverPlayersLists(gameOver.GameOverType, winnersAlive, winnersDead, new List<Assets.Code.Model.Player>(), new List<Assets.Code.Model.Player>());
            Console.WriteLine("Winners: " + string.Join(", ", winnersAlive.Concat(winnersDead).Select(p => $"player {p.Index} ({p.Role}{(p.IsDead ? ", dead" : "")})")));
            // Waits up to 10 s for the panel; the game over result stands whether or not it shows.
            EngineLoop.RunUntil(() => view.ui.GameOverPanel.Visibility == Visibility.Visible, Seconds(10));
            if (logic is BangLocalGameplayLogic)
                Console.WriteLine($"Saved game: written at {turnsSaved} of {turns} turn changes; {SavedGames().Length} left after the game over panel shows");
            TurnsSaved = (turnsSaved, turns);
            Console.WriteLine("Analytics events kept by Amplitude: " + string.Join(", ", Amplitude.Instance.LoggedEvents.GroupBy(e => e.name).Select(g => $"{g.Key} x{g.Count()}")));
            EngineLoop.Run(Seconds(2));
            return true;
        }

        /// <summary>After a game: at how many of its turn changes a save was there, of how many.</summary>
        public static (int saved, int turns) TurnsSaved;

        /// <summary>The local game's saves in the data folder.</summary>
        public static string[] SavedGames()
        {
            string folder = System.IO.Path.Combine(Application.persistentDataPath, "RentaBex", "Bang");
            return System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder, "*.sav") : new string[0];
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
            // The || stops at the first button that is shown and on, so only one popup button is
            // pressed.
            if (popup.Visibility == Visibility.Visible && (User("start the turn", popup.ui.OKButtonStartTurn) || User("OK", popup.ui.OKButton) || User("Yes", popup.ui.YesButton)))
                return;
            if (ui.LargeCarousel.Visibility == Visibility.Visible && ui.LargeCarouselCanvasGroup.gameObject.activeInHierarchy && ui.ApplyActionButton.gameObject.activeInHierarchy)
            {
                Carousel carousel = ui.LargeCarousel;
                // Losing a life, or an optional discard, is applied with no cards chosen.
                bool takeTheHit = carousel.SelectionMode == SelectionMode.LoseLife || (carousel.SelectionMode == SelectionMode.Discard && !carousel.IsSelectionMandatory);
                // the user's clicks on the first cards offered, as InputManager handles a click on a card of the carousel
                if (!takeTheHit)
                    foreach (CardUI card in carousel.Cards.Where(c => !c.IsHighlighted).Take(carousel.QuantityCardsToSelect - carousel.Cards.Count(c => c.IsHighlighted)).ToList())
                    {
                        card.Highlight();
                        carousel.ChangeCardHiglighting(card);
                    }
                string chosen = string.Join(", ", carousel.Cards.Where(c => c.IsHighlighted).Select(c => c.Card.DataCard.name));
                User(takeTheHit || chosen.Length == 0 ? $"{carousel.SelectionMode}: take the hit" : $"{carousel.SelectionMode}: choose {chosen}", ui.ApplyActionButton);
                return;
            }
            PlayerUI inRange = ui.PlayersUI.FirstOrDefault(p => p.IsInRange && p.Player != null);
            // The player is picked directly on the view, not through a button.
            if (logic.State == BangStates.ChoosePlayer && inRange != null)
            {
                Console.WriteLine($"  user: pick player {inRange.Player.Index}");
                view.PickPlayer(inRange);
                return;
            }
            // the user ends the turn once the board has settled (a user's half second)
            if (logic.State == BangStates.MainTurn && logic.CurrentPlayer != null && logic.CurrentPlayer.IsLocalPlayer && ui.LargeCarousel.Visibility == Visibility.Hidden)
            {
                if (_mainTurnSince < 0)
                    _mainTurnSince = Time.time;
                if (Time.time - _mainTurnSince < 0.5f)
                    return;
                // a Bang! at the first player in range, dragged from the hand as in the tutorial; else the end of the turn
                CardUI bang = view.CurrentPlayerUI.CarouselInHand.Cards.Find(c => c.Card.DataCard == DataManager.Instance.BangDataCard && c.Card.IsAvailable);
                // A target is taken only if an available Bang! has someone in range; otherwise the
                // turn is ended.
                Assets.Code.Model.Player target = bang != null ? logic.GetPlayersInRange(bang.Card).FirstOrDefault() : null;
                if (target != null)
                {
                    TutorialRun.Drag(TutorialManager.Instance, bang, false);
                    TutorialRun.Release(view, ui.PlayersUI.Find(p => p.Player != null && p.Player.Index == target.Index));
                    _mainTurnSince = -1;
                }
                else if (User("end the turn", ui.EndTurnButton))
                    _mainTurnSince = -1;
            }
            else
                _mainTurnSince = -1;
        }

        /// <summary>
        /// -1 means no local main turn is being timed; it resets whenever the board leaves the
        /// local main turn.
        /// </summary>
        private static float _mainTurnSince = -1;

        private static bool User(string what, ButtonExtended button)
        {
            if (!Press(button))
                return false;
            Console.WriteLine("  user: " + what);
            return true;
        }
    }
}
