// Unity's part for the tutorial: the TutorialManager that the 4_Game scene holds, with the assets its inspector names
// (the steps, the tutorial's DebugMode, the cards it singles out) taken from Resources, the targets that the steps name,
// and its buttons' listeners; plus the board's buttons that the tutorial's steps send the user to.
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Data.Debug;
using Assets.Code.Manager;
using Assets.Code.Model.UI;
using Assets.Code.View;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

namespace Bang.Example
{
    public static class TutorialScene
    {
        /// <summary>
        /// Builds the tutorial's object graph in code: it loads the assets, maps target names to
        /// board transforms, creates the UI children, wires the listeners and then sets up the
        /// board's buttons. Every board reference is read from view.ui and used without a null
        /// check, so view must already have those fields set.
        /// </summary>
        public static TutorialManager Build(GameView view)
        {
            var tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
            // Resources.Load paths are relative to a Resources folder and give null when no asset
            // of that type is there, so a missing asset shows up only later as a null field.
            tutorial.DataTutorial = Resources.Load<DataTutorial>("Data/Tutorial/DataTutorial");
            tutorial.DebugModeTutorial = Resources.Load<DebugMode>("Data/Tutorial/DebugModeTutorial");
            tutorial.RemingtonDataCard = Resources.Load<DataCard>("Data/Cards/Remington");
            tutorial.BangDataCard = Resources.Load<DataCard>("Data/Cards/Bang");
            tutorial.BeerDataCard = Resources.Load<DataCard>("Data/Cards/Beer");
            tutorial.JailDataCard = Resources.Load<DataCard>("Data/Cards/Jail");

            GameView.UI game = view.ui;
            // Each key pairs a name with a board object's transform, so a new target needs its own
            // entry here.
            tutorial.Targets = new Dictionary<string, Transform>
            {
                { "EndTurnButton", game.EndTurnButton.transform },
                { "PlayerInfosButton", game.PlayerInfosButton.transform },
                { "CloseLargeCarouselButton", game.CloseLargeCarouselButton.transform },
                { "LargeCarousel", game.LargeCarousel.transform },
            };

            // Its own popup and buttons (a blank of a game class would be any object of that class in the scene)
            TutorialManager.UI ui = tutorial.ui;
            // Child makes each object fresh, so these are blank components with nothing else on
            // them. The three popup buttons are parented under the popup, so deactivating the
            // popup also hides them.
            ui.TutorialPopup = Child<Popup>(tutorial.transform, "TutorialPopup");
            ui.NextStepButton = Child<ButtonExtended>(ui.TutorialPopup.transform, "NextStepButton");
            ui.MainMenuButton = Child<ButtonExtended>(ui.TutorialPopup.transform, "MainMenuButton");
            ui.ContinueButton = Child<ButtonExtended>(ui.TutorialPopup.transform, "ContinueButton");
            ui.SkipTutorialButton = Child<ButtonExtended>(tutorial.transform, "SkipTutorialButton");
            ui.GraphicRaycastFilter = Child<GraphicsRaycastFilter>(tutorial.transform, "GraphicRaycastFilter");
            // The Popup's uiStandard.MessageText is dereferenced here, so it must be non-null when
            // Build runs, although Child only adds the Popup component.
            ui.TextLocalize = ui.TutorialPopup.uiStandard.MessageText.gameObject.AddComponent<Localize>();
            // ui.Finger is not created in this method, so it must already be set. It gets an Image
            // to draw and a FollowTarget that starts disabled, which leaves the hand unmoved until
            // something enables it.
            ui.Finger.gameObject.AddComponent<Image>();
            ui.HandFollowTarget = ui.Finger.gameObject.AddComponent<FollowTarget>();
            ui.HandFollowTarget.enabled = false;
            // Range(0, 3) yields 0, 1 and 2, giving the objects Arrow0 to Arrow2 and, on the next
            // line, Mask0 to Mask2.
            ui.Arrows = Enumerable.Range(0, 3).Select(i => Child<Image>(tutorial.transform, "Arrow" + i)).ToList();
            ui.Masks = Enumerable.Range(0, 3).Select(i => Child<Image>(tutorial.transform, "Mask" + i)).ToList();
            // MainMenuButton gets two listeners, EndTutorial added before ShowMainMenu.
            // ContinueButton gets only EndTutorial.
            ui.NextStepButton.Pressed.AddListener(tutorial.EvalAction);
            ui.MainMenuButton.Pressed.AddListener(tutorial.EndTutorial);
            ui.MainMenuButton.Pressed.AddListener(tutorial.ShowMainMenu);
            ui.ContinueButton.Pressed.AddListener(tutorial.EndTutorial);
            // Skipping exits through the view's ExitGame, not through a tutorial method.
            ui.SkipTutorialButton.Pressed.AddListener(view.ExitGame);
            // The popup, its three buttons and the finger start inactive. SkipTutorialButton and
            // the raycast filter are not in this list, and the arrows and masks are left to
            // HideArrowsAndMasks.
            foreach (Component hidden in new Component[] { ui.TutorialPopup, ui.NextStepButton, ui.MainMenuButton, ui.ContinueButton, ui.Finger })
                hidden.gameObject.SetActive(false);
            tutorial.HideArrowsAndMasks();

            // The board's parts that the steps send the user to
            game.LargeCarousel.Type = Carousel.CarouselType.Large;
            // The three icons, Icon0 to Icon2, are added under the prefab's own transform, so
            // cards instantiated from it afterwards carry copies of them.
            game.CardUIPrefab.ui.Icons = Enumerable.Range(0, 3).Select(i => Child<SpriteRenderer>(game.CardUIPrefab.transform, "Icon" + i)).ToList();
            // This button passes -1, while each tab below passes i + 1, so the two never pass the
            // same value.
            game.PlayerInfosButton.Pressed.AddListener(() => view.ShowPlayerTabsPanel(-1));
            game.CloseLargeCarouselButton.Pressed.AddListener(view.ClosePlayerTabPanel);
            // One ToggleGroup on the panel makes the tab toggles exclusive, so turning one on
            // turns the others off.
            var tabs = game.PlayerTabsPanel.gameObject.AddComponent<ToggleGroup>();
            for (int i = 0; i < game.PlayerTabsUI.Count; i++)
            {
                // This copy is needed because the for loop's i is a single variable shared by
                // every closure. For example, the first tab (i 0) calls ShowPlayerTabsPanel(1).
                int index = i + 1;
                PlayerTabUI tab = game.PlayerTabsUI[i];
                tab.ui.Toggle.group = tabs;
                tab.ui.Toggle.onValueChanged.AddListener(tab.OnValueChanged);
                // Only the switch to on calls the view, so the toggle that the group turns off
                // does not trigger a second call.
                tab.ui.Toggle.onValueChanged.AddListener(on => { if (on) view.ShowPlayerTabsPanel(index); });
            }
            return tutorial;
        }

        /// <summary>
        /// Creates an empty GameObject with the given name under parent and returns the T added to
        /// it. Duplicate names are accepted.
        /// </summary>
        private static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            // Passing false keeps the fresh local pose (position zero, identity rotation, scale
            // one) rather than adjusting it to keep the world pose.
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }
    }
}
