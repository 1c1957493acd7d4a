/*
 * Drives a step-by-step tutorial overlay on top of the game view. Each step from DataTutorial
 * shows a localized popup, arrows or a following hand, and masks that limit which UI can be
 * clicked. GameEventTriggered checks each incoming game event against the steps allowed to react
 * to it, then calls ShowTutorialNextStepAsync. That coroutine advances CurrentStep, hides the
 * previous step, lays out the new one and waits on a YieldUserInteraction until
 * ShowTutorialNextStep or ResumeStep sets its Return. A step can also move on through a validator
 * button wired to EvalAction, which runs the _action chosen for that step.
 */
using Assets.Code.Data.Debug;
using Assets.Code.Model.UI;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using DG.Tweening;
using I2.Loc;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

namespace Assets.Code.Manager
{
    /// <summary>
    /// Lifecycle methods also run in the editor, which is why the code checks Application.isPlaying
    /// before waits, tweens and gameplay calls.
    /// </summary>
    [ExecuteInEditMode]
    public class TutorialManager : SerializedMonoBehaviour
    {
        [Serializable]
        public class UI
        {
            public Popup TutorialPopup;
            public Image TransparentBackground;
            public Transform PopupContainerFront;
            public Localize TextLocalize;
            public ButtonExtended NextStepButton;
            public ButtonExtended MainMenuButton;
            public ButtonExtended ContinueButton;
            public ButtonExtended SkipTutorialButton;
            public List<Image> Arrows, Masks;
            public LocalizationParamsManager LocalizationParams;
            public LayoutElement TextLayoutElement;
            public RectTransform Finger;
            public FollowTarget HandFollowTarget;
            public GraphicsRaycastFilter GraphicRaycastFilter;

        }

        /// <summary>
        /// Returns an empty string when CurrentStep is -1 or past the end. Step-specific logic and
        /// the event filter compare against this value, so before any step is shown it matches the
        /// "" entry authorized for BeforePlayerTurnPopupIsShownStep1.
        /// </summary>
        [ShowInInspector, ReadOnly]
        private string CurrentStepName
        {
            get
            {
                if (CurrentStep >= 0 && CurrentStep < DataTutorial.Steps.Count)
                {
                    return DataTutorial.Steps[CurrentStep].Tuto_KEY;
                }
                return string.Empty;
            }
        }

        [Title("Datas")]
        [InlineEditor]
        public DataTutorial DataTutorial;
        public DebugMode DebugModeTutorial;
        /// <summary>
        /// Maps the target names used in step data to scene transforms. Any name that passes
        /// IsTargetValid must be a key here, or the indexer throws.
        /// </summary>
        public Dictionary<string, Transform> Targets;
        public UI ui;
        public DataCard RemingtonDataCard, BangDataCard, BeerDataCard, JailDataCard;

        /// <summary>
        /// -1 means no step shown yet. ShowTutorialNextStepAsync increments it before reading the
        /// step.
        /// </summary>
        [Title("Debug")]
        public int CurrentStep = 0;
        /// <summary>
        /// Run by EvalAction when a validator is pressed. In play mode it is cleared at the start
        /// of each step's specific actions, then set to ShowTutorialNextStep or ResumeStep.
        /// </summary>
        private Action _action;
        /// <summary>
        /// True from the start of ShowTutorialNextStepAsync until its half-second wait ends. It
        /// blocks re-entry, and EvalAction ignores presses while it is set.
        /// </summary>
        public bool _tutorialStepIsPlaying = false;
        private bool _isTutorialFinished = false;
        /// <summary>
        /// The step coroutine waits on this object last. ShowTutorialNextStep and ResumeStep
        /// release it by setting its Return to Resume.
        /// </summary>
        private YieldUserInteraction _currentUserInteraction;
        /// <summary>
        /// Only ShowTutorialNextStep assigns it, so StopCoroutine on it stops that coroutine and
        /// not one run nested inside GameEventTriggered.
        /// </summary>
        private Coroutine _nextStepCoroutine;

        /// <summary>
        /// Set in OnEnable, so it points to the most recently enabled instance.
        /// </summary>
        public static TutorialManager Instance;

        private void OnEnable()
        {
            Instance = this;
        }

        /// <summary>
        /// Hides arrows and masks and sets CurrentStep to -1, so the next ShowTutorialNextStepAsync
        /// starts at step 0.
        /// </summary>
        public void InitTutorial()
        {
            CurrentStep = -1;
            HideArrowsAndMasks();
            if (CurrentStep != -1)
            // Si l'on ne veut que le starting text alors on le passe a -1 sans lancer les tuto steps suivants 
            // ce qui ne lanchera pas l'action quand l'on clique sur le bouton et on ne lance pas le jeu
            {
                ShowTutorialNextStep();
            }
        }

        /// <summary>
        /// Releases any step the coroutine is waiting on, then starts the next step only when the
        /// current player is not a bot. During a bot's turn the waiting step is released but
        /// nothing new is shown.
        /// </summary>
        public void ShowTutorialNextStep()
        {
            // Si il y a un bot qui prend ses actions pendant le tutoriel par exemple quand l'action jail/prison est joué, 
            // alors on revient sur le jeu uniquement du bot pour rejouer le tutoriel
            if (_currentUserInteraction != null)
            {
                _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
            }

            if (!GameplayManager.GameplayLogic.CurrentPlayer.IsBot)
            {
                _nextStepCoroutine = StartCoroutine(ShowTutorialNextStepAsync());
            }
        }


        /// <summary>
        /// Releases the waiting step and hides it without advancing CurrentStep, so the tutorial
        /// stays on the same step until a later call moves it on.
        /// </summary>
        public void ResumeStep()
        {
            if (_currentUserInteraction != null) _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
            StartCoroutine(HidePreviousStep());
        }

        /// <summary>
        /// Reads the step at CurrentStep, not the one before it. ShowTutorialNextStepAsync calls
        /// this after incrementing, so this Delay postpones the step about to appear. CurrentStep
        /// must be a valid index here.
        /// </summary>
        public IEnumerator HidePreviousStep()
        {
            var step = DataTutorial.Steps[CurrentStep];
            HideArrowsAndMasks();

            yield return ui.TutorialPopup.HideAsync();

            if (Application.isPlaying)
            {
                // Skipped in edit mode, where the step is laid out without waiting.
                if (step.Delay > 0)
                {
                    yield return new WaitForSeconds(step.Delay);
                }
            }
        }

        /// <summary>
        /// When stepDebug is given, that step is shown and CurrentStep is left as it is, so the
        /// previous-step lookups still refer to the real position.
        /// </summary>
        public IEnumerator ShowTutorialNextStepAsync(DataTutorial.TutorialStep stepDebug = null)
        {
            // A second call while a step is being laid out returns at once instead of advancing
            // CurrentStep twice.
            if (_tutorialStepIsPlaying) yield break;
            _tutorialStepIsPlaying = true;

            DataTutorial.TutorialStep step;

            if (stepDebug != null)
                step = stepDebug;
            else
            {
                // There is no bounds check, so advancing past the last step throws.
                CurrentStep++;
                step = DataTutorial.Steps[CurrentStep];
            }
            Debug.Log(step.Tuto_KEY);

            DataTutorial.TutorialStep previousStep = null;

            if (CurrentStep > 0)
            {
                previousStep = DataTutorial.Steps[CurrentStep - 1];
            }

            // Reaching a step counts as completing the one before it. The report also carries
            // whether the new step marks the tutorial complete.
            if (AnalyticsManager.Instance != null && previousStep != null)
                AnalyticsManager.Instance.TutorialStep(previousStep.Tuto_KEY, CurrentStep - 1, "completed", step.IsTutorialComplete);

            // Turns the raycast filter off and gives it a fresh list, which drops the previous
            // step's mask rects. A non-raycast mask's deferred action turns it back on later.
            ui.GraphicRaycastFilter.enabled = false;
            ui.GraphicRaycastFilter.RectTransformsValid = new List<RectTransform>();

            yield return HidePreviousStep();

            // Unhooks EvalAction from the previous validator, so pressing that button later does
            // not run the new step's _action.
            if (previousStep != null && IsTargetValid(previousStep.Validator))
            {
                Targets[previousStep.Validator].GetComponent<ButtonExtended>().Pressed.RemoveListener(EvalAction);
            }

            HideArrowsAndMasks();

            // TEXT PART 
            if (!String.IsNullOrEmpty(step.Tuto_KEY))
            {
                // A popup that is still visible is hidden before the new term is applied, so its
                // text does not change while it is on screen.
                if (ui.TutorialPopup.gameObject.activeSelf)
                {
                    yield return ui.TutorialPopup.HideAsync();
                }
                ui.TextLocalize.SetTerm(@"Tutorial/" + step.Tuto_KEY);

                // Shows the popup only if the localized term produced non-blank text. A step whose
                // term resolves to nothing keeps the popup hidden.
                if (!String.IsNullOrEmpty(ui.TutorialPopup.uiStandard.MessageText.text.Trim()))
                {
                    ui.TutorialPopup.Show();
                    ui.TutorialPopup.transform.localPosition = step.PopupPosition;
                    // A PopupWidth of 0 or less falls back to DataTutorial.DefaultPopupWidth. For
                    // example, 0 gives the default width and 600 gives 600.
                    ui.TextLayoutElement.preferredWidth = step.PopupWidth > 0 ? step.PopupWidth : DataTutorial.DefaultPopupWidth;
                }
            }
            else
            {
                ui.TutorialPopup.Hide();
            }
            // The hand stops following here. An arrow in this step with ShowHand and a valid
            // target turns following back on.
            ui.HandFollowTarget.enabled = false;
            // ARROW/HAND PART 
            for (int i = 0; i < step.Arrows.Count; i++)
            {
                // Hand arrows all reuse the single Finger, so if several arrows in one step set
                // ShowHand, the last one wins. Plain arrows use ui.Arrows at the same index i.
                var currentArrow = step.Arrows[i];
                RectTransform arrow = null;


                if (currentArrow.ShowHand)
                {
                    arrow = ui.Finger;
                    if (IsTargetValid(currentArrow.Target))
                    {
                        ui.HandFollowTarget.enabled = true;
                        ui.HandFollowTarget.target = Targets[currentArrow.Target];
                        ui.HandFollowTarget.offset = currentArrow.Position;

                    }
                }
                else
                {
                    arrow = ui.Arrows[i].rectTransform;

                    ui.Arrows[i].color = currentArrow.Color;
                    if (IsTargetValid(currentArrow.Target))
                    {
                        var targetRectTranform = Targets[currentArrow.Target].GetComponent<RectTransform>();
                        // TransformPoint(Vector3.zero) gives the target's pivot in world space.
                        // The arrow is placed there, plus the step's offset.
                        var newPosition = targetRectTranform.TransformPoint(Vector3.zero);
                        arrow.position = newPosition + currentArrow.Position;
                    }
                }

                arrow.gameObject.SetActive(true);
                arrow.transform.rotation = Quaternion.Euler(0, 0, currentArrow.Rotation);

                var img = arrow.GetComponent<Image>();
                // In play mode the image starts transparent and fades to opaque over 0.3 seconds.
                if (Application.isPlaying)
                {

                    img.color = new Color(1, 1, 1, 0);
                    img.DOFade(1, 0.3f);
                }

                // Arrows without a target are animated in local space: they start 20 units back
                // along the direction they point and slide to Position. With Rotation 0 the
                // direction is (cos 90°, sin 90°) = (0, 1), so the start is Position minus (0,
                // 20). With Rotation 90 it is (-1, 0), so the start is Position plus (20, 0).
                if (!IsTargetValid(currentArrow.Target))
                {
                    var finalPos = (Vector2)currentArrow.Position;
                    var offsetPosition = new Vector3(Mathf.Cos((currentArrow.Rotation + 90) * Mathf.Deg2Rad), Mathf.Sin((currentArrow.Rotation + 90) * Mathf.Deg2Rad), 0) * 20;

                    // Kills earlier tweens on this transform, so the endless yoyo from a previous
                    // hand step does not keep running against the new move.
                    arrow.transform.DOKill();
                    if (Application.isPlaying)
                        arrow.transform.localPosition = currentArrow.Position - offsetPosition;
                    else
                        arrow.transform.localPosition = finalPos;

                    if (currentArrow.ShowHand)
                    {
                        // The hand moves back and forth over half a second forever (-1 loops). A
                        // plain arrow makes a single one-second move.
                        arrow.transform.DOLocalMove(currentArrow.Position, .5f).SetLoops(-1, LoopType.Yoyo);
                    }
                    else
                    {
                        arrow.transform.DOLocalMove(currentArrow.Position, 1f);
                    }
                }
            }

            // These actions run only after the half-second wait below, so the filter changes apply
            // once the step is fully laid out.
            var actionsInvokedAtTheEnd = new List<Action>();
            // MASK PART 
            for (int i = 0; i < step.Masks.Count; i++)
            {
                // Mask images are taken by the same index as the step's masks.
                var maskImage = ui.Masks[i];
                var mask = step.Masks[i];

                maskImage.gameObject.SetActive(true);
                maskImage.rectTransform.sizeDelta = mask.Size;

                maskImage.raycastTarget = mask.RaycastTarget;
                // A mask that is not a raycast target adds its rect to the filter's
                // RectTransformsValid list and enables the filter. maskImage and mask are declared
                // inside the loop body, so each closure captures its own mask.
                Action action = () =>
                {
                    if (!mask.RaycastTarget)
                    {
                        ui.GraphicRaycastFilter.enabled = true;
                        ui.GraphicRaycastFilter.RectTransformsValid.Add(maskImage.rectTransform);
                    }
                };
                actionsInvokedAtTheEnd.Add(action);

                if (IsTargetValid(mask.Target))
                {
                    var maskTargetRectTranform = Targets[mask.Target].GetComponent<RectTransform>();

                    // When SizeTarget is set, the target's sizeDelta replaces the size taken from
                    // step data.
                    if (mask.SizeTarget)
                    {
                        maskImage.rectTransform.sizeDelta = maskTargetRectTranform.sizeDelta;
                    }

                    var newPosition = maskTargetRectTranform.TransformPoint(Vector3.zero);
                    maskImage.rectTransform.position = newPosition + mask.Position;
                    maskImage.rectTransform.rotation = maskTargetRectTranform.rotation;
                }
                else
                {
                    // Without a target, Position is used directly as a world position and Rotation
                    // as a z angle.
                    maskImage.rectTransform.position = mask.Position;
                    maskImage.rectTransform.rotation = Quaternion.Euler(0, 0, mask.Rotation);
                }

                if (Application.isPlaying)
                {
                    // In play mode masks grow from half size to full size in 0.15 seconds. In edit
                    // mode they are set to full size and their raycast action runs at once.
                    maskImage.transform.localScale = 0.5f * Vector3.one;
                    maskImage.transform.DOScale(1f, 0.15f).SetEase(Ease.OutBack);
                }
                else
                {
                    maskImage.transform.localScale = Vector3.one;
                    action();
                }
            }

            // Runs after arrows and masks are placed, so step-specific code such as the jail step
            // can retarget the hand set above.
            SpecificActionOnStep();


            // EvalAction is added as a runtime listener. The button's first persistent listener is
            // switched off during layout and set back to RuntimeOnly after the wait, so it cannot
            // fire while the step is appearing.
            if (IsTargetValid(step.Validator))
            {
                var buttonValidator = Targets[step.Validator].GetComponent<ButtonExtended>();
                buttonValidator.Pressed.AddListener(EvalAction);
                buttonValidator.Pressed.SetPersistentListenerState(0, UnityEventCallState.Off);
                ui.NextStepButton.gameObject.SetActive(false);
            }
            else
            {
                // Without a validator target, the generic next button is shown only when the step
                // advances or resumes on validation.
                if (step.NextStepOnValidator || step.ResumeStepOnValidator)
                {
                    ui.NextStepButton.gameObject.SetActive(true);
                }
                else
                {
                    ui.NextStepButton.gameObject.SetActive(false);
                }
            }

            // When both flags are set, ShowTutorialNextStep wins if _action is empty; otherwise
            // ResumeStep is used. In play mode SpecificActionOnStep has just cleared _action.
            if (step.NextStepOnValidator && _action == null)
            {
                _action = ShowTutorialNextStep;
            }
            else if (step.ResumeStepOnValidator)
            {
                _action = ResumeStep;
            }

            // Presses are ignored for half a second. Then the flag drops, the deferred mask
            // actions run and the validator's persistent listener is re-enabled.
            yield return new WaitForSeconds(0.5f);
            _tutorialStepIsPlaying = false;
            actionsInvokedAtTheEnd.ForEach(a => a());

            if (IsTargetValid(step.Validator))
            {
                Targets[step.Validator].GetComponent<ButtonExtended>().Pressed.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
            }

            // The coroutine stays here until ShowTutorialNextStep or ResumeStep sets Return to
            // Resume on this object.
            _currentUserInteraction = new YieldUserInteraction();
            yield return _currentUserInteraction;
        }

        /// <summary>
        /// Treats null, empty and the literal "None" as having no target.
        /// </summary>
        private bool IsTargetValid(string target)
        {
            return target != "None" && !String.IsNullOrEmpty(target);
        }

        public void HideArrowsAndMasks()
        {
            ui.Finger.gameObject.SetActive(false);
            ui.Arrows.ForEach(a => a.gameObject.SetActive(false));
            ui.Masks.ForEach(a => a.gameObject.SetActive(false));
        }

        /// <summary>
        /// Runs in play mode only. Each step first restores the defaults (player info button on,
        /// large-carousel close button off, the first persistent listener of each player UI trigger
        /// on), then applies the changes tied to the current step key.
        /// </summary>
        private void SpecificActionOnStep()
        {
            if (!Application.isPlaying) return;
            _action = null;
            var gameView = ((Assets.Code.View.GameView)GameViewManager.GameView);
            gameView.ui.PlayerInfosButton.interactable = true;
            gameView.ui.CloseLargeCarouselButton.interactable = false;
            // The step branches below that use CurrentPlayerUI need it to be set.
            gameView.CurrentPlayerUI?.EventTrigger.triggers.ForEach(t => t.callback.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly));

            if (CurrentStepName == "TUTO_90_PLAYCARD")
            {
                // Passing null as the card to keep sets IsAvailable to false for every card whose
                // DataCard is set.
                DisableAllCardsExceptThis(gameView.CurrentPlayerUI.CarouselInHand, null);
            }

            if (CurrentStepName == "TUTO_100_SHOWCARDS")
            {
                DisablePlayerUIEventTrigger();
            }
            if (CurrentStepName == "TUTO_110_CAROUSEL")
            {
                DisableAllCardsExceptThis(gameView.ui.LargeCarousel, null);
            }

            if (CurrentStepName == "TUTO_130_DRAGREMINGTON")
            {
                // Needs InputManager to have a current card, whose sorting layer is raised to
                // "Front".
                InputManager.Instance.CurrentCard.ui.SortingGroup.sortingLayerName = "Front";

                DisableAllCardsExceptThis(gameView.ui.LargeCarousel, RemingtonDataCard);
            }

            if (CurrentStepName == "TUTO_170_DRAGBANG")
            {
                DisableAllCardsExceptThis(gameView.CurrentPlayerUI.CarouselInHand, BangDataCard);
                DisablePlayerUIEventTrigger();
            }

            if (CurrentStepName == "TUTO_190_ENDOFTURN")
            {
                gameView.ui.PlayerInfosButton.interactable = false;
                gameView.ui.PlayerInfosCanvasGroup.interactable = true;
                gameView.ui.EndTurnButton.interactable = true;
            }
            if (CurrentStepName == "TUTO_240_DRAGBEER")
            {
                GameplayManager.GameplayLogic.State = BangStates.MainTurn; // On met l'etat a main turn pour que la carte puisse se deblaock
                DisableAllCardsExceptThis(gameView.CurrentPlayerUI.CarouselInHand, BeerDataCard);
                DisablePlayerUIEventTrigger();
            }

            if (CurrentStepName == "TUTO_251_DRAGJAIL")
            {
                // The jail card must be in hand: GetCardUI returns null otherwise, and the next
                // line uses its result. The hand then follows that card instead of the target set
                // during layout.
                var jailCardUI = GetCardUI(gameView.CurrentPlayerUI.CarouselInHand, JailDataCard);
                ui.HandFollowTarget.enabled = true;
                ui.HandFollowTarget.target = jailCardUI.transform;
                DisableAllCardsExceptThis(gameView.CurrentPlayerUI.CarouselInHand, JailDataCard);
                DisablePlayerUIEventTrigger();
            }
            if (CurrentStepName == "TUTO_290_ABILITY")
            {
                DisableAllCardsExceptThis(gameView.CurrentPlayerUI.CarouselInHand, null);
            }
            // Ability steps make the popup background block raycasts.
            if (CurrentStepName == "TUTO_300_GREGABILITY" || CurrentStepName == "TUTO_310_PLAYER2ABILITY" || CurrentStepName == "TUTO_311_PLAYER3ABILITY" || CurrentStepName == "TUTO_312_PLAYER4ABILITY")
            {
                gameView.ui.CloseLargeCarouselButton.interactable = false;
                PopupManager.Instance.CanvasGroupBackground.blocksRaycasts = true;
            }
            if (CurrentStepName == "TUTO_320_CLOSEPLAYERSTABS")
            {
                gameView.ui.CloseLargeCarouselButton.interactable = true;
                // A Canvas of its own with override sorting on the "Front" layer at order 10 draws
                // the button above the other UI. The added GraphicRaycaster lets that separate
                // canvas receive clicks.
                var canvas = gameView.ui.CloseLargeCarouselButton.gameObject.AddComponent<Canvas>();
                gameView.ui.CloseLargeCarouselButton.gameObject.AddComponent<GraphicRaycaster>();
                canvas.overrideSorting = true;
                canvas.sortingLayerName = "Front";
                canvas.sortingOrder = 10;
            }
            if (CurrentStepName == "TUTO_350_CONTINUEGAME")
            {
                // The final step replaces the next button with the main-menu and continue buttons.
                ui.NextStepButton.gameObject.SetActive(false);
                ui.MainMenuButton.gameObject.SetActive(true);
                ui.ContinueButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Turns off the first persistent listener of each current player UI trigger.
        /// SpecificActionOnStep sets them back to RuntimeOnly at the start of every step.
        /// </summary>
        private void DisablePlayerUIEventTrigger()
        {
            ((Assets.Code.View.GameView)GameViewManager.GameView).CurrentPlayerUI.EventTrigger.triggers.ForEach(t => t.callback.SetPersistentListenerState(0, UnityEventCallState.Off));
        }

        /// <summary>
        /// Validator presses arrive here. They do nothing while a step is being laid out or when
        /// the step set no action.
        /// </summary>
        public void EvalAction()
        {
            if (_action != null && !_tutorialStepIsPlaying)
                _action();
        }

        /// <summary>
        /// Receives game events during the tutorial. The game must be a tutorial that is not
        /// finished. If the event is in the table below, the current step key must be one listed
        /// for it; events absent from the table, such as CardSelected and PlayerTurn, pass this
        /// check. Unless a branch stops early, the handler ends by showing the next step.
        /// </summary>
        public IEnumerator GameEventTriggered(GameEvents gameEvent, params object[] parameters)
        {

            if (PersistenceManager.Persistence.GameType != GameType.Tutorial
                || _isTutorialFinished)
            {
                // Yields once and stops, so outside the tutorial the caller waits only one frame.
                yield return null;
                yield break;
            }
            Debug.Log($"{gameEvent} CurrentStep : {CurrentStepName}");
            var gameView = (Assets.Code.View.GameView)GameViewManager.GameView;

            // The table is rebuilt on every call. Each event maps to the step keys during which it
            // may advance the tutorial; for example, AfterCardsAreDistributed acts only while the
            // step is TUTO_40_BOARD or TUTO_230_BEER.
            var eventsAuthorizedSteps = new Dictionary<GameEvents, List<string>>();
            // "" matches CurrentStepName before any step has been shown, when CurrentStep is -1.
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.BeforePlayerTurnPopupIsShownStep1, "");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.BeforePlayerTurnPopupIsShownStep2, "TUTO_10_WELCOME");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.AfterFirstTurnPopupIsShown, "TUTO_20_VERMIN");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.AfterPlayerCanvasIsEnabled, "TUTO_30_ROLES");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.AfterCardsAreDistributed, "TUTO_40_BOARD", "TUTO_230_BEER");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.LargeCarouselIsShown, "TUTO_100_SHOWCARDS", "TUTO_290_ABILITY", "TUTO_300_GREGABILITY", "TUTO_310_PLAYER2ABILITY", "TUTO_311_PLAYER3ABILITY", "TUTO_312_PLAYER4ABILITY");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.CardsIsInFrontInLargeCarousel, "TUTO_110_CAROUSEL");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.CardReleased, "TUTO_131_PUTREMINGTON", "TUTO_180_PUTBANG", "TUTO_241_PUTBEER", "TUTO_260_PUTJAIL");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.BeforePlayCard, "TUTO_180_PUTBANG", "TUTO_260_PUTJAIL");

            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.AfterPlayCard, "TUTO_190_ENDOFTURN", "TUTO_131_PUTREMINGTON", "TUTO_241_PUTBEER", "TUTO_260_PUTJAIL");
            AddAuthorizedEvent(eventsAuthorizedSteps, GameEvents.MainPlayerPlayBack, "TUTO_180_PUTBANG", "TUTO_200_SOMBRERO");

            if (eventsAuthorizedSteps.ContainsKey(gameEvent) && !eventsAuthorizedSteps[gameEvent].Contains(CurrentStepName))
            {
                yield break;
            }

            // In the large carousel, only bringing the Remington card to the front advances the
            // tutorial. parameters[0] must be the CardUI.
            if (gameEvent == GameEvents.CardsIsInFrontInLargeCarousel && (parameters[0] as CardUI).Card.DataCard != RemingtonDataCard)
            {
                yield break;
            }

            // Selecting a card cancels a step still being laid out by the coroutine from
            // ShowTutorialNextStep. The handler then falls through to show the next step.
            if (gameEvent == GameEvents.CardSelected)
            {
                if (_tutorialStepIsPlaying)
                {
                    _tutorialStepIsPlaying = false;
                    if (_nextStepCoroutine != null) StopCoroutine(_nextStepCoroutine);
                }
            }

            // Releasing a card during one of the put steps rewinds. CurrentStep goes back by two
            // and the closing call to ShowTutorialNextStepAsync adds one, so from step 12 the
            // tutorial shows step 11 again. The failure is reported first, and any step in
            // progress is stopped so the re-entry guard does not block the rewind.
            if (gameEvent == GameEvents.CardReleased)
            {
                if (CurrentStepName == "TUTO_131_PUTREMINGTON")
                {
                    yield return new WaitForSeconds(0.4f);

                    // For the Remington step, after 0.4 seconds ToggleCardCarousel is called with
                    // the hand carousel and the large carousel before the rewind.
                    gameView.ToggleCardCarousel(gameView.CurrentPlayerUI.CarouselInHand, gameView.ui.LargeCarousel, 2);

                }
                if (AnalyticsManager.Instance != null)
                    AnalyticsManager.Instance.TutorialStep(CurrentStepName, CurrentStep - 1, "failed", false);
                CurrentStep -= 2;
                _tutorialStepIsPlaying = false;
                if (_nextStepCoroutine != null) StopCoroutine(_nextStepCoroutine);
            }

            // Before a card is played, the current step is only hidden; the tutorial does not
            // advance.
            if (gameEvent == GameEvents.BeforePlayCard)
            {
                yield return HidePreviousStep();
                yield break;
            }

            // parameters[0] must be a Player. A turn start advances the tutorial only for the main
            // player at index 1 outside TUTO_180_PUTBANG. Every other turn stops here, and for the
            // main player at index 3 the AI base progression is also set to 100.
            if (gameEvent == GameEvents.PlayerTurn)
            {
                var player = parameters[0] as Model.Player;
                if (player.Index == 1 && player.IsMainPlayer) // player 2 == jail
                {
                    if (CurrentStepName == "TUTO_180_PUTBANG")
                    {
                        yield break;
                    }
                }
                else
                {
                    if (player.Index == 3 && player.IsMainPlayer) // joker
                    {
                        AIManager.Instance.BaseProgression = 100;
                    }
                    yield break;
                }
            }

            // During TUTO_200_SOMBRERO the main player's play-back resumes the current step
            // instead of advancing.
            if (gameEvent == GameEvents.MainPlayerPlayBack)
            {
                if (CurrentStepName == "TUTO_200_SOMBRERO")
                {
                    ResumeStep();
                    yield break;
                }
            }

            // For these ability steps the popup background keeps blocking raycasts before the next
            // step is shown.
            if (CurrentStepName == "TUTO_310_PLAYER2ABILITY" || CurrentStepName == "TUTO_311_PLAYER3ABILITY" || CurrentStepName == "TUTO_312_PLAYER4ABILITY")
            {
                PopupManager.Instance.CanvasGroupBackground.blocksRaycasts = true;
            }
            yield return ShowTutorialNextStepAsync();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each event may appear only once in the
        /// table.
        /// </summary>
        private void AddAuthorizedEvent(Dictionary<GameEvents, List<string>> eventsAuthorizedSteps, GameEvents gameEvent, params string[] steps)
        {
            eventsAuthorizedSteps.Add(gameEvent, new List<string>(steps));
        }

        /// <summary>
        /// Sets each card's IsAvailable by comparing its DataCard with the given one using ==, then
        /// refreshes that card's view.
        /// </summary>
        private void DisableAllCardsExceptThis(Carousel carousel, DataCard dataCardToEnable)
        {
            carousel.Cards.ForEach(c =>
            {
                c.Card.IsAvailable = c.Card.DataCard == dataCardToEnable;
                c.Refresh();
            });

        }

        /// <summary>
        /// Returns the first card whose DataCard equals the given one, or null when none matches.
        /// </summary>
        private CardUI GetCardUI(Carousel carousel, DataCard dataCard)
        {
            return carousel.Cards.Find(c => c.Card.DataCard == dataCard);

        }

        public void ShowMainMenu()
        {
            GameplayManager.GameplayLogic.ShowMainMenuView();
        }

        /// <summary>
        /// Marks the tutorial finished, so GameEventTriggered ignores further events. It then
        /// restores the carousel close button, reports the last step as completed with index
        /// Steps.Count and refreshes the board.
        /// </summary>
        public void EndTutorial()
        {
            var gameView = (Assets.Code.View.GameView)GameViewManager.GameView;
            _isTutorialFinished = true;
            ui.TutorialPopup.Hide();
            gameView.ui.CloseLargeCarouselButton.interactable = true;

            if (AnalyticsManager.Instance != null)
                AnalyticsManager.Instance.TutorialStep(DataTutorial.Steps.Last().Tuto_KEY, DataTutorial.Steps.Count, "completed", true);

            GameViewManager.GameView.RefreshBoard(true, true);
        }

        /// <summary>
        /// Reports a quit only when a step has been shown and that step does not mark the tutorial
        /// complete. CurrentStep must be within Steps here.
        /// </summary>
        public void QuitDuringTutorial()
        {
            if (AnalyticsManager.Instance != null && CurrentStep > -1 && !DataTutorial.Steps[CurrentStep].IsTutorialComplete)
                AnalyticsManager.Instance.TutorialStep(CurrentStepName, CurrentStep - 1, "quit", false);
        }

    }
}
