// The user's part in the tutorial: the main menu's Tutorial button, then what each step asks, to the return to the main menu.
// The stand-in has no pointer, so a tap or a drag on the cards is the calls that InputManager makes for it.
using System;
using System.Linq;
using Assets.Code.Manager;
using Assets.Code.Model.UI;
using Assets.Code.View;
using Assets.Code.View.Game.UI;
using RentaBex.Bang.Logic.Gameplay;
using UnityEngine;

namespace Bang.Example
{
    /// <summary>
    /// Drives the tutorial from the main menu back to it, one frame at a time. Play presses the
    /// Tutorial button and waits for the game scene. Then, on each frame with no step playing, it
    /// prints a newly reached step once and either presses Skip at the named step or hands the
    /// step's key to DoWhatTheStepAsks. That method makes at most one move a frame. Drag and
    /// Release play a card drag by setting InputManager's current card and calling the tutorial and
    /// view directly. The two static fields carry state across frames and steps, so Play resets
    /// pressedNext before each run.
    /// </summary>
    public static class TutorialRun
    {
        /// <summary>
        /// Index of the step whose Next or Main menu button was already pressed, so each step gets
        /// that press once; -1 means none yet.
        /// </summary>
        private static int pressedNext = -1;
        /// <summary>
        /// Whether the card of the current drag was let go; a new step or a new drag clears it, so
        /// PutCard runs once per drag.
        /// </summary>
        private static bool released;

        /// <summary>
        /// Frames that cover the given game time, truncated and then plus one so the count is never
        /// zero; with a frame time of 0.05, Seconds(20) gives 400 + 1 = 401.
        /// </summary>
        private static int Seconds(float seconds) => (int)(seconds / EngineLoop.FrameTime) + 1;

        /// <summary>Tutorial from the main menu; quitStep names the step at which the user leaves with the Skip button.</summary>
        public static bool Play(string quitStep)
        {
            Start.Press(MainMenuView.Instance.ui.TutorialButton);
            // A step can only be read once the tutorial manager, the gameplay logic and the game
            // scene are all there.
            if (!EngineLoop.RunUntil(() => TutorialManager.Instance != null && GameplayManager.GameplayLogic != null && Tools.IsSceneLoaded(GameView.SceneName), Seconds(20)))
                return false;
            TutorialManager tutorial = TutorialManager.Instance;
            // Reset because the field outlives a run: an index left at 0 by an earlier run would
            // keep this run's first step from pressing Next.
            pressedNext = -1;
            int shown = -1;
            bool left = false;
            bool done = EngineLoop.RunUntil(() =>
            {
                // Done once the main menu is back and the game scene is gone, whether the tutorial
                // ended or was skipped.
                if (Tools.IsSceneLoaded(MainMenuView.SceneName) && MainMenuView.Instance != null && !Tools.IsSceneLoaded(GameView.SceneName))
                    return true;
                // Nothing to do after Skip went through, before the first step, or while a step is
                // still playing.
                if (left || tutorial == null || tutorial.CurrentStep < 0 || tutorial._tutorialStepIsPlaying)
                    return false;
                // Each step is printed once, on the first idle frame that reaches it, and released
                // is cleared for it.
                if (tutorial.CurrentStep != shown)
                {
                    shown = tutorial.CurrentStep;
                    released = false;
                    DataTutorial.TutorialStep step = tutorial.DataTutorial.Steps[shown];
                    // The popup's text when it shows, else a dash.
                    string text = tutorial.ui.TutorialPopup.gameObject.activeSelf ? tutorial.ui.TutorialPopup.uiStandard.MessageText.text : "-";
                    Console.WriteLine($"Tutorial step {shown + 1}/{tutorial.DataTutorial.Steps.Count}: {step.Tuto_KEY} \"{text}\"");
                }
                string key = tutorial.DataTutorial.Steps[tutorial.CurrentStep].Tuto_KEY;
                if (key == quitStep)
                {
                    Console.WriteLine("  the user leaves the tutorial (Skip)");
                    // left is set only when the press went through, so a Skip that could not be
                    // pressed is tried again on the next frame.
                    left = Start.Press(tutorial.ui.SkipTutorialButton);
                    return false;
                }
                DoWhatTheStepAsks(tutorial, key);
                return false;
            }, Seconds(1200));
            Console.WriteLine(done ? "Back to the main menu" : "The tutorial did not come back to the main menu");
            return done;
        }

        /// <summary>At most one press a frame: the step's own button, else what its text asks on the board.</summary>
        private static void DoWhatTheStepAsks(TutorialManager tutorial, string key)
        {
            var view = (GameView)GameViewManager.GameView;
            GameView.UI ui = view.ui;
            BangGameplayLogicBase logic = GameplayManager.GameplayLogic;
            // Next comes first and only once per step: pressedNext keeps the step's later frames
            // from pressing it again.
            if (pressedNext != tutorial.CurrentStep && Press("Next", tutorial.ui.NextStepButton))
            {
                pressedNext = tutorial.CurrentStep;
                return;
            }
            // The game's own prompts while the robots play (a robot's shot: take the hit)
            if (ui.MessagePopup.gameObject.activeInHierarchy && (Press("OK", ui.MessagePopup.ui.OKButtonStartTurn) || Press("OK", ui.MessagePopup.ui.OKButton)))
                return;
            // Apply counts only while the large carousel is shown.
            if (ui.ApplyActionButton.gameObject.activeInHierarchy && ui.LargeCarouselCanvasGroup.gameObject.activeInHierarchy && Press("Apply", ui.ApplyActionButton))
                return;
            // Moves on the board wait for the local player's main turn.
            if (logic.State != BangStates.MainTurn || !logic.CurrentPlayer.IsLocalPlayer)
                return;
            switch (key)
            {
                case "TUTO_100_SHOWCARDS":
                    Console.WriteLine("  the user taps the hand");
                    view.ToggleCardCarousel(view.CurrentPlayerUI.CarouselInHand, ui.LargeCarousel, 0);
                    break;
                case "TUTO_110_CAROUSEL":
                    CardUI remington = ui.LargeCarousel.Cards.Find(c => c.Card.DataCard == tutorial.RemingtonDataCard);
                    // Focused once: a Remington that is already focused, or missing from the
                    // carousel, is left alone.
                    if (remington != null && !remington.IsStatus(CardUIStatus.Focused))
                    {
                        Console.WriteLine("  the user swipes the cards to the Remington");
                        remington.ChangeStatus(CardUIStatus.Focused);
                        ui.LargeCarousel.RefreshAnimated(false);
                    }
                    break;
                case "TUTO_130_DRAGREMINGTON":
                    Drag(tutorial, InputManager.Instance.CurrentCard, true);
                    break;
                case "TUTO_170_DRAGBANG":
                    Drag(tutorial, view.CurrentPlayerUI.CarouselInHand.Cards.Find(c => c.Card.DataCard == tutorial.BangDataCard), false);
                    break;
                case "TUTO_240_DRAGBEER":
                    Drag(tutorial, view.CurrentPlayerUI.CarouselInHand.Cards.Find(c => c.Card.DataCard == tutorial.BeerDataCard), false);
                    break;
                case "TUTO_251_DRAGJAIL":
                    Drag(tutorial, view.CurrentPlayerUI.CarouselInHand.Cards.Find(c => c.Card.DataCard == tutorial.JailDataCard), false);
                    break;
                case "TUTO_131_PUTREMINGTON":
                case "TUTO_241_PUTBEER":
                    Release(view, view.CurrentPlayerUI);
                    break;
                case "TUTO_180_PUTBANG":
                case "TUTO_260_PUTJAIL":
                    // Bang and Jail go on the player whose Index is 2, while Remington and Beer
                    // above go on the local player's own slice.
                    Release(view, ui.PlayersUI.Find(p => p.Player != null && p.Player.Index == 2));
                    break;
                case "TUTO_190_ENDOFTURN":
                    Press("End turn", ui.EndTurnButton);
                    break;
                case "TUTO_290_ABILITY":
                    Press("Players", ui.PlayerInfosButton);
                    break;
                case "TUTO_300_GREGABILITY":
                case "TUTO_310_PLAYER2ABILITY":
                case "TUTO_311_PLAYER3ABILITY":
                    // The Players tab number comes from the key: 300 gives 2, 310 gives 3 and 311
                    // gives 4; PlayerTabsUI is zero-based, so tab 3 is PlayerTabsUI[2].
                    int tab = key == "TUTO_300_GREGABILITY" ? 2 : key == "TUTO_310_PLAYER2ABILITY" ? 3 : 4;
                    // Switched on only when off, so the tap is printed once.
                    if (!ui.PlayerTabsUI[tab - 1].ui.Toggle.isOn)
                    {
                        Console.WriteLine($"  the user taps the tab of player {tab}");
                        ui.PlayerTabsUI[tab - 1].ui.Toggle.isOn = true;
                    }
                    break;
                case "TUTO_320_CLOSEPLAYERSTABS":
                    Press("Close", ui.CloseLargeCarouselButton);
                    break;
                case "TUTO_350_CONTINUEGAME":
                    // The Main menu button shares pressedNext with Next, so it too is pressed once
                    // for this step.
                    if (pressedNext != tutorial.CurrentStep && Press("Main menu", tutorial.ui.MainMenuButton))
                        pressedNext = tutorial.CurrentStep;
                    break;
            }
        }

        private static bool Press(string name, ButtonExtended button)
        {
            // Start.Press's result is passed on, and only a press that went through is printed.
            if (!Start.Press(button))
                return false;
            Console.WriteLine($"  the user presses {name}");
            return true;
        }

        /// <summary>The drag of a card up from the cards shown, as InputManager turns it into calls.</summary>
        internal static void Drag(TutorialManager tutorial, CardUI card, bool fromLargeCarousel)
        {
            // A card already Selected is mid-drag, so the step's repeated frames do not start the
            // drag again.
            if (card == null || !card.Card.IsAvailable || card.Status == CardUIStatus.Selected)
                return;
            // Cleared so that the Release for this drag goes through.
            released = false;
            Console.WriteLine($"  the user drags the {card.Card.DataCard.name}");
            InputManager.Instance.CurrentCard = card;
            card.ChangeStatus(CardUIStatus.Selected);
            if (fromLargeCarousel)
                GameViewManager.GameView.ClosePlayerTabPanel();
            // The tutorial learns of the selection through its CardSelected event, run as a
            // coroutine on InputManager.
            InputManager.Instance.StartCoroutine(tutorial.GameEventTriggered(GameEvents.CardSelected));
        }

        /// <summary>The card let go over a player's slice (one's own for a card kept in front of one or drunk).</summary>
        internal static void Release(GameView view, PlayerUI target)
        {
            // Lets go once per drag, and only of a card that is still Selected.
            if (released || InputManager.Instance.CurrentCard == null || InputManager.Instance.CurrentCard.Status != CardUIStatus.Selected)
                return;
            released = true;
            Console.WriteLine($"  the user lets the card go on player {target.Player.Index}");
            target.SetHighlighted();
            view.PutCard();
        }
    }
}
