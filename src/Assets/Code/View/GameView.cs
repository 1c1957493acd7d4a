/*
 * Runs the in-game presentation of a Unity card-game scene. At start-up it picks a local or online
 * gameplay logic from the saved persistence. It builds the round board of player slices and
 * exposes coroutines that move cards, animate players and ask the user for choices. Card objects
 * are pooled and moved between carousels only through StoreCardToCarousel, which keeps each CardUI
 * in at most one carousel. Every prompt yields a shared YieldUserInteraction that button and pick
 * handlers finish by writing its Return and selections. RefreshBoard re-reads the logic's state
 * and redraws slices, HUDs, buttons and card symbols.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardBehaviours;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Model.Persistence;
using Assets.Code.Model.UI;
using Assets.Code.View.Game.UI;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Manager;
using DG.Tweening;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.zenmerix.@async;
using Assets.Code.Domain.Cards;

namespace Assets.Code.View
{
    /// <summary>
    /// Scene component that implements both the game view contract and the analytics screen
    /// contract; most of its public coroutines only present state that
    /// GameplayManager.GameplayLogic has already decided.
    /// </summary>
    public class GameView : SerializedMonoBehaviour, IGameView, IAnalyticsView
    {
        #region SliceGenerator

        /// <summary>
        /// Shape settings handed to SliceGenerator.GenerateSlice in GenerateMesh; the range
        /// attributes only limit the values offered in the Odin inspector.
        /// </summary>
        [Title("SliceGenerator")]
        [PropertyRange(0, 8)]
        public int CountSlice = 6;
        [PropertyRange(0, 2)]
        public float LengthSpace = 1;
        [PropertyRange(0, 2)]
        public float LengthEdge = 1;
        /// <summary>
        /// Given in degrees; GenerateMesh multiplies it by Mathf.Deg2Rad before passing it on, so 5
        /// becomes about 0.087 radians.
        /// </summary>
        public float AngleMin = 5;
        public float RadiusExtern = 3;
        [PropertyRange(0, 3)]
        public float RadiusCenter = 1;
        public float Thickness = 1;

        #endregion

        /// <summary>
        /// Serialized bundle of every scene reference the view drives; see the nested UI class at
        /// the end of this file.
        /// </summary>
        public UI ui;
        public Material SliceMaterial;

        /// <summary>
        /// One slice mesh shared by every player slice; built once by GenerateMesh and reused,
        /// since GenerateMesh does nothing while it is non-null.
        /// </summary>
        private Mesh _mesh;

        /// <summary>
        /// The prompt currently waiting for the user. Each prompting coroutine replaces it with a
        /// fresh instance before yielding it, and handlers such as ResumeAction, CancelAction,
        /// PickPlayerAsync and the question buttons write Return and selections on whichever
        /// instance is current.
        /// </summary>
        private YieldUserInteraction _currentUserInteraction;

        /// <summary>
        /// Set by StartGame so that the board is built only once per view instance.
        /// </summary>
        private bool _isInitialized = false;

        /// <summary>
        /// Localized instruction text kept by ShowLargeCarouselCanvas so
        /// RefreshLargeCarouselSelectionMessage can rebuild the banner after each highlight change.
        /// </summary>
        private string _turnInformation;
        public static string SceneName { get { return "4_Game"; } }

        [Title("Context")]
        public PlayerUI SelectedPlayer
        {
            // Returns the first highlighted slice, or null when none is highlighted, because
            // List.Find returns the default value on no match.
            get { return ui.PlayersUI.Find(pui => pui.IsHighlighted); }
        }

        public PlayerUI CurrentPlayerUI
        {
            // The current seat's LocalId is matched against PlayerUI.Player.Index by GetPlayerUI,
            // so both must use the same 1-based numbering.
            get { return GetPlayerUI(GameplayManager.GameplayLogic.CurrentPlayerSeat.LocalId); }
        }

        public PlayerUI LocalPlayerUI
        {
            get { return GetPlayerUI(GameplayManager.GameplayLogic.LocalPlayer.Index); }
        }

        private Model.Player CurrentPlayer
        {
            get { return GameplayManager.GameplayLogic.CurrentPlayer; }
        }

        private Model.Player LocalPlayer
        {
            get { return GameplayManager.GameplayLogic.LocalPlayer; }
        }

        private Model.Player PreviousLocalPlayer
        {
            get { return GameplayManager.GameplayLogic.PreviousLocalPlayer; }
        }

        private Model.Player PreviousPlayer
        {
            get { return GameplayManager.GameplayLogic.PreviousPlayer; }
        }

        private Model.Player MainPlayer
        {
            get { return GameplayManager.GameplayLogic.MainPlayer; }
        }

        #region Methods

        void OnEnable()
        {
            // Registers this instance in the static GameViewManager.GameView slot each time the
            // component is enabled, which is how other code reaches the view.
            GameViewManager.GameView = this;
        }

        void Start()
        {
            Init();
        }

        /// <summary>
        /// Order matters here: persistence is initialised before it is read, the gameplay logic is
        /// created before Init() is called on it, and the carousel event is hooked before the user
        /// can bring any card to the front.
        /// </summary>
        private void Init()
        {
            PersistenceManager.Init();
            BangPersistence persistence = PersistenceManager.Persistence;

            // Tutorial games use the local logic but also swap the debug settings for the
            // tutorial's own set.
            if (persistence.IsTutorial())
            {
                GameplayManager.GameplayLogic = new BangLocalGameplayLogic(persistence);
                DebugManager.Instance.DebugMode = TutorialManager.Instance.DebugModeTutorial;
            }
            else if (persistence.IsLocalGame())
            {
                GameplayManager.GameplayLogic = new BangLocalGameplayLogic(persistence);
            }
            else if (persistence.GameType == RentaBex.WelviNor.Plugin.Domain.GameConfiguration.GameType.Online)
            {
                // Online games talk to the server connection; the two event handlers are attached
                // before Init() so any presence or status event raised during it already reaches
                // this view. If none of the three branches matches, GameplayManager keeps whatever
                // logic it already held.
                GameplayManager.GameplayLogic = new BangDistantGameplayLogic(NordadexNetManager.Instance.ServerConnection, persistence);
                var distantGameplayLogic = (GameplayManager.GameplayLogic as BangDistantGameplayLogic);
                distantGameplayLogic.RefreshGameStatusEvent += DistantGameplayLogic_RefreshGameStatusEvent;
                distantGameplayLogic.PlayerPresenceUpdatedEvent += DistantGameplayLogic_PlayerPresenceUpdatedEvent;
            }

            GameplayManager.GameplayLogic.Init();

            // Asks Unity for 60 frames per second for the whole application, not only for this
            // scene.
            Application.targetFrameRate = 60;

            ui.LargeCarousel.CardInFrontEvent += LargeCarousel_CardInFrontEvent;


            SoundManager.Instance.PlayInGameMusic();

            // Reports this screen once per Init, using the ViewName declared in the IAnalyticsView
            // region.
            SendAnalyticsScreenDisplay();
        }

        /// <summary>
        /// On a lost connection in an online game, the large carousel is closed with its mini
        /// carousels, the player tabs and popup are hidden, and the local player's controls are
        /// dimmed and made non-interactive.
        /// </summary>
        public void Disconnected()
        {
            if (PersistenceManager.Persistence.IsOnline())
            {
                StartCoroutine(HideLargeCarousel(null, null, true));
                StartCoroutine(HidePlayerTabsPanel());
                ui.MessagePopup.Hide();
                DeactivateLocalPlayerInfos();
            }
        }

        /// <summary>
        /// Undoes the disconnected state: clears the same overlays, then restores the local
        /// player's controls and mini carousels without waiting for their fades.
        /// </summary>
        public void Reconnected()
        {
            if (PersistenceManager.Persistence.IsOnline())
            {
                StartCoroutine(HideLargeCarousel(null, null, true));
                StartCoroutine(HidePlayerTabsPanel());
                ui.MessagePopup.Hide();
                StartCoroutine(ActivateLocalPlayerInfos(false));
                StartCoroutine(ShowCarousels());
            }
        }

        /// <summary>
        /// Only online games leave to the main menu here; other game types ignore this call.
        /// </summary>
        public void CantReconnectOrCancelReconnection()
        {
            if (PersistenceManager.Persistence.IsOnline())
            {
                GameplayManager.GameplayLogic.ShowMainMenuView();
            }
        }

        /// <summary>
        /// Clears everything left on the table by a player who dropped out mid-action. The
        /// showMessage flag is not read.
        /// </summary>
        public IEnumerator EmptyBoardReconnection(bool showMessage)
        {
            if (PersistenceManager.Persistence.IsOnline())
            {
                // Returns any large-carousel cards to their home carousels and refreshes the board
                // afterwards.
                yield return HideLargeCarousel(null, null, false, true);
                // HideSlotMachine(false) leaves the active card where it is; HideActiveSlot below
                // then sends every active card back to the pool.
                yield return HideSlotMachine(false);
                HideActiveSlot();
                RefreshPlayersUI();
            }
            yield break;
        }

        /// <summary>
        /// Called when seats connect or drop. The board is redrawn without symbols or cards, and if
        /// the seat whose turn it is was remote, is now offline and is in the disconnected list,
        /// the in-progress action display is cleared.
        /// </summary>
        private void DistantGameplayLogic_PlayerPresenceUpdatedEvent(List<RentaBex.WelviNor.Plugin.Domain.Players.IPlayerSeat> playersReconnected, List<RentaBex.WelviNor.Plugin.Domain.Players.IPlayerSeat> playersDisconnected)
        {
            RefreshBoard(false, false);
            if (CurrentPlayer != null && !CurrentPlayer.IsLocalPlayer && !CurrentPlayer.IsOnline)
            {
                if (playersDisconnected.Exists(ps => ps.LocalId == CurrentPlayer.Index))
                {
                    StartCoroutine(EmptyBoardReconnection(true));
                }
            }
        }

        /// <summary>
        /// Subscribed in Init and unsubscribed in OnDestroy, but it does nothing with the report.
        /// </summary>
        private void DistantGameplayLogic_RefreshGameStatusEvent(StatusReport obj)
        {
        }

        /// <summary>
        /// Builds the board once: guarded by _isInitialized and by a non-empty seat list. Then it
        /// hides the local UI, runs the tutorial and first-turn popups, and reveals the local UI
        /// again.
        /// </summary>
        public IEnumerator StartGame()
        {
            if (_isInitialized)
            {
                yield break;
            }

            // Returning here leaves _isInitialized false, so a later call can still build the
            // board once seats exist.
            if (GameplayManager.GameplayLogic.GameState.PlayerSeats.Count == 0)
            {
                yield break;
            }

            _isInitialized = true;

            // The mesh depends on the seat count, so it is built only after the seat list is known
            // to be non-empty.
            GenerateMesh();

            var players = GameplayManager.GameplayLogic.GetPlayers();
            // Seat slot i shows the player whose Index is i + 1, so PlayersUI and PlayersHUD must
            // hold at least as many entries as there are seats; each HUD follows its slice's
            // UIAnchor.
            for (int i = 0; i < GameplayManager.GameplayLogic.GameState.PlayerSeats.Count; i++)
            {
                Model.Player player = players.Find(p => p.Index == i + 1);
                PlayerUI playerUI = ui.PlayersUI[i];
                PlayerHUD playerHUD = ui.PlayersHUD[i];

                playerUI.Init(player, _mesh, i);
                playerHUD.Init(playerUI.UIAnchor);
            }

            GameplayManager.GameplayLogic.RefreshPlayers();

            // Turn all the slices to see the local player in front
            float angle = 360f / GameplayManager.GameplayLogic.GameState.PlayerSeats.Count * (LocalPlayer.Index - 1);
            // Example: with 5 seats and a local player of Index 3, angle = 72 * 2 = 144, so the
            // board turns to -144 degrees around Y and the local player's slice faces the camera.
            ui.Board.localRotation = Quaternion.Euler(0, -angle, 0);

            // Both symbols and cards are drawn on this first pass; later refreshes often skip one
            // or both.
            RefreshBoard(true, true);

            // Mini carousels are hidden immediately and the local controls faded out before any
            // popup, so nothing behind the popup is clickable.
            HideCarousels(true);

            yield return HideLocalPlayerInfos(false);

            // The null-conditional yields null when no tutorial manager exists, which just waits
            // one frame.
            yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.BeforePlayerTurnPopupIsShownStep1);
            yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.BeforePlayerTurnPopupIsShownStep2);

            // Online and tutorial games show the first-turn popup here unless debug mode asks to
            // skip it; local games show it later from ShowPlayerTurnPopup.
            if (PersistenceManager.Persistence.IsOnlineOrTutorial())
            {
                if (!DebugManager.Instance.IsInDebugMode || !DebugManager.Instance.DebugMode.SkipPlayerTurnPopup)
                {
                    yield return ShowPopupFirstTurnAsync();
                }
            }

            yield return ShowLocalPlayerInfos(false);

            // When it is already the local player's turn, the mini carousels stay hidden here.
            if (!LocalPlayer.IsCurrentPlayer)
            {
                yield return ShowCarousels();
            }
        }

        /// <summary>
        /// In play mode it builds one mesh for the real seat count. Outside play mode it builds a
        /// 4-slice preview and assigns it directly to the first four PlayersUI entries, which
        /// StartGame otherwise does through PlayerUI.Init.
        /// </summary>
        public void GenerateMesh()
        {
            if (_mesh == null)
            {
                if (Application.isPlaying)
                {
                    _mesh = SliceGenerator.GenerateSlice(GameplayManager.GameplayLogic.GameState.PlayerSeats.Count,
                        RadiusCenter, RadiusExtern, LengthSpace, LengthEdge, AngleMin * Mathf.Deg2Rad, Thickness,
                        SliceMaterial);
                }
                else
                {
                    //Editor
                    _mesh = SliceGenerator.GenerateSlice(4, RadiusCenter, RadiusExtern, LengthSpace, LengthEdge,
                        AngleMin * Mathf.Deg2Rad, Thickness, SliceMaterial);
                    // Preview only: requires at least four PlayersUI entries and turns them on so
                    // the slices are visible in the editor.
                    for (int i = 0; i < 4; i++)
                    {
                        ui.PlayersUI[i].SliceMeshFilter.sharedMesh = _mesh;
                        ui.PlayersUI[i].SliceCollider.sharedMesh = _mesh;
                        ui.PlayersUI[i].gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Drops any focused or selected card back to Normal, but only on the local player's turn.
        /// It always clears every in-range mark and redraws the board without touching cards or
        /// symbols.
        /// </summary>
        public void CancelCardSelection()
        {
            if (LocalPlayer.IsCurrentPlayer)
            {
                if (InputManager.Instance.CurrentCard != null)
                {
                    InputManager.Instance.CurrentCard.ChangeStatus(CardUIStatus.Normal);
                }
                InputManager.Instance.CurrentCard = null;
            }

            // Many callers, including MoveCard and ShowLargeCarousel, run this; it is the common
            // way to reset input state before an animation.
            ui.PlayersUI.ForEach(pui => pui.SetNotInRange());
            RefreshBoard(false, false);
        }

        public void PutCard()
        {
            // Target is the highlighted player's Index, or null when no slice is highlighted; the
            // value is read before the highlight is cleared on the next line.
            StartCoroutine(GameplayManager.GameplayLogic.PutCard(InputManager.Instance.CurrentCard.Card, SelectedPlayer?.Player?.Index));
            SelectedPlayer?.SetUnHighlighted();
        }

        /// <summary>
        /// In ChoosePlayer state only slices marked in range respond and answer the pending prompt.
        /// In MainTurn any slice opens the player tabs. Other states ignore the pick.
        /// </summary>
        public void PickPlayer(PlayerUI playerUI)
        {
            if (GameplayManager.GameplayLogic.State == BangStates.ChoosePlayer)
            {
                if (playerUI.IsInRange)
                {
                    playerUI.SetHighlighted();
                    StartCoroutine(PickPlayerAsync());
                }
            }
            else if (GameplayManager.GameplayLogic.State == BangStates.MainTurn)
            {
                playerUI.SetHighlighted();
                ShowPlayerTabsPanel(SelectedPlayer.Player.Index);
            }
        }

        /// <summary>
        /// Picking the current player's own slice counts as Cancel with no player; any other
        /// in-range slice resumes with that player chosen. Either way no cards are selected.
        /// </summary>
        IEnumerator PickPlayerAsync()
        {
            if (SelectedPlayer == CurrentPlayerUI)
            {
                _currentUserInteraction.SelectedCards = new List<Card>();
                _currentUserInteraction.SelectedPlayer = null;
                _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Cancel;
            }
            else
            {
                _currentUserInteraction.SelectedCards = new List<Card>();
                _currentUserInteraction.SelectedPlayer = SelectedPlayer.Player;
                _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
            }

            ui.TurnInformationPanel.gameObject.SetActive(false);

            yield return null;
        }

        /// <summary>
        /// Player-info controls are made non-interactive before the end-of-turn coroutine starts,
        /// so they cannot be used again while it runs.
        /// </summary>
        public void EndTurn()
        {
            ui.PlayerInfosCanvasGroup.interactable = false;
            StartCoroutine(GameplayManager.GameplayLogic.EndOfTurn(null, true));
        }

        public void StartTurn()
        {
            StartCoroutine(StartTurnAsync());
        }

        /// <summary>
        /// The popup finishes hiding before the pending prompt is set to Resume.
        /// </summary>
        public IEnumerator StartTurnAsync()
        {
            yield return ui.MessagePopup.HideAsync();

            _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
        }

        /// <summary>
        /// Fires when the large carousel brings a card to the front. A face-up card shows its short
        /// description and first icon, so its DataCard.Icons needs at least one entry. A face-down
        /// card shows the localized hidden-card text and no icon.
        /// </summary>
        private void LargeCarousel_CardInFrontEvent(CardUI cardUI)
        {
            if (!cardUI.Card.ShowBack)
            {
                ui.CardInformationText.text = cardUI.Card.DataCard.DescriptionShort;
                ui.CardInformationIcon.sprite = cardUI.Card.DataCard.Icons[0];
                ui.CardInformationIcon.gameObject.SetActive(true);
            }
            else
            {
                ui.CardInformationText.text = ScriptLocalization.Script.HIDDEN_CARD;
                ui.CardInformationIcon.gameObject.SetActive(false);
            }

            StartCoroutine(TutorialManager.Instance?.GameEventTriggered(GameEvents.CardsIsInFrontInLargeCarousel, cardUI));
        }

        public void ResumeAction()
        {
            StartCoroutine(ResumeActionAsync());
        }

        /// <summary>
        /// Answers the pending prompt with every highlighted large-carousel card; with nothing
        /// highlighted it cancels with an empty selection instead of resuming.
        /// </summary>
        private IEnumerator ResumeActionAsync()
        {
            List<Card> selectedCards = ui.LargeCarousel.Cards.FindAll(c => c.IsHighlighted).ConvertAll(c => c.Card);

            if (selectedCards.Count > 0)
            {
                _currentUserInteraction.SelectedCards = selectedCards;
                _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
            }
            else
            {
                _currentUserInteraction.SelectedCards = new List<Card>();
                _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Cancel;
            }

            yield return null;
        }

        public void CancelAction()
        {
            StartCoroutine(CancelActionAsync());
        }

        /// <summary>
        /// Cards go back to their home carousels first. Passing the HAND zone makes
        /// HideLargeCarousel treat the local player as destination for symbol refresh. Only then is
        /// the prompt cancelled with an empty selection.
        /// </summary>
        private IEnumerator CancelActionAsync()
        {
            yield return HideLargeCarousel(null, CardZone.HAND);

            _currentUserInteraction.SelectedCards = new List<Card>();
            _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Cancel;
        }

        /// <summary>
        /// Return is written before the popup starts hiding, so the waiting coroutine does not
        /// depend on the hide finishing.
        /// </summary>
        public void QuestionButtonYes()
        {
            _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
            StartCoroutine(HideQuestionPanel());
        }

        public void QuestionButtonNo()
        {
            _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Cancel;
            StartCoroutine(HideQuestionPanel());
        }

        private IEnumerator HideQuestionPanel()
        {
            yield return ui.MessagePopup.HideAsync();
        }

        /// <summary>
        /// Applies the button ability of the current player, while RefreshButtons decides the
        /// button's visibility from the local player's ability; a player without an IActionOnButton
        /// ability makes the click do nothing.
        /// </summary>
        public void SpecialActionButton()
        {
            IActionOnButton action = CurrentPlayer.GetAbility<IActionOnButton>();
            if (action != null)
            {
                StartCoroutine(action.ApplyAbility(CurrentPlayer));
            }
        }

        /// <summary>
        /// Only for a local current player, and only when the local player changed or a saved game
        /// just loaded, does this run the turn handover. Every other case just refreshes the board.
        /// </summary>
        public IEnumerator ShowPlayerTurnPopup(Model.Player currentPlayer, Model.Player opponent, Model.Cards.Card card)
        {
            if (currentPlayer.IsLocalPlayer)
            {
                if (PreviousLocalPlayer != LocalPlayer || GameplayManager.GameplayLogic.IsGameJustLoaded())
                {

                    // Hot-seat handover: after the first turn of a fresh local game, the previous
                    // player's UI is cleared and the board is spun to the new player. Example: 4
                    // seats and Index 2 give 90 degrees, so the board rotates to -90 over 1 second
                    // with an OutBack ease.
                    if (PersistenceManager.Persistence.IsLocalGame() && 
                        !(GameplayManager.GameplayLogic.IsFirstTurn()) &&
                        !GameplayManager.GameplayLogic.IsGameJustLoaded())
                    {
                        yield return HidePlayerTabsPanel();
                        HideCarousels(false, true);
                        yield return HideLocalPlayerInfos(false);
                        float angle = 360f / GameplayManager.GameplayLogic.GameState.PlayerSeats.Count * (currentPlayer.Index - 1);
                        yield return ui.Board.transform.DOLocalRotate(new Vector3(0, -angle, 0), 1f, RotateMode.Fast).SetEase(Ease.OutBack).WaitForCompletion();
                    }

                    RefreshBoard();
                    HideCarousels(true);
                    SidePanelView.Instance?.Show(0.3f);

                    // Tutorial or debug-skip runs yield a prompt already marked Resume, so the
                    // your-turn popup is never shown.
                    if (PersistenceManager.Persistence.IsTutorial() ||
                        (DebugManager.Instance.IsInDebugMode && DebugManager.Instance.DebugMode.SkipPlayerTurnPopup))
                    {
                        _currentUserInteraction = new YieldUserInteraction();
                        _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
                        yield return _currentUserInteraction;
                    }
                    else
                    {
                        // The popup's button ends this prompt through StartTurn, which sets Return
                        // to Resume.
                        ui.MessagePopup.Show(currentPlayer, opponent, card, currentPlayer.IsMainPlayer, ScriptLocalization.Game.YOUR_TURN, MessageType.StartOfTurn);
                        _currentUserInteraction = new YieldUserInteraction();
                        yield return _currentUserInteraction;

                        // In a local game the main player's first turn also gets the first-turn
                        // popup after the your-turn popup.
                        if (PersistenceManager.Persistence.IsLocalGame() && currentPlayer.IsMainPlayer && GameplayManager.GameplayLogic.IsFirstTurn(currentPlayer))
                        {
                            yield return ShowPopupFirstTurnAsync();
                        }
                    }

                    // Controls come back only after the popup has been answered, then 0.2 seconds
                    // pass before the tutorial is told the player canvas is usable.
                    yield return ShowLocalPlayerInfos(true);
                    yield return new WaitForSeconds(0.2f);

                    yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.AfterPlayerCanvasIsEnabled);
                    yield break;
                }
            }

            RefreshBoard();

            yield break;
        }

        public void ShowPopupFirstTurn()
        {
            StartCoroutine(ShowPopupFirstTurnAsync());
        }

        /// <summary>
        /// The tutorial event is awaited after the popup appears and before the new prompt exists,
        /// so the tutorial runs before the popup's answer is expected.
        /// </summary>
        private IEnumerator ShowPopupFirstTurnAsync()
        {
            ui.MessagePopup.ShowFirstTurn(LocalPlayer);
            yield return TutorialManager.Instance?.GameEventTriggered(GameEvents.AfterFirstTurnPopupIsShown);
            _currentUserInteraction = new YieldUserInteraction();
            yield return _currentUserInteraction;
        }

        /// <summary>
        /// Hides, without animation, the hand and reserve carousels of every slice whose player is
        /// not local.
        /// </summary>
        private void HideCarouselsOtherPlayers()
        {
            foreach (var playerUI in ui.PlayersUI)
            {
                if (!playerUI.Player.IsLocalPlayer)
                {
                    playerUI.CarouselInHand.HideImmediate();
                    playerUI.CarouselInReserve.HideImmediate();
                }
            }
        }

        /// <summary>
        /// Picks the apply button's label and enabled state from the large carousel's selection
        /// mode. Example in Discard mode: if the selection is optional and not valid, the label
        /// becomes LOSE_HP and stays clickable; if mandatory and not valid, it reads DISCARD but is
        /// disabled.
        /// </summary>
        public void RefreshCarouselButtons()
        {
            string buttonText = string.Empty;
            bool isInteractable = false;

            if (ui.LargeCarousel.SelectionMode == SelectionMode.Discard)
            {
                buttonText = ScriptLocalization.Script.DISCARD_BUTTON;
                if (!ui.LargeCarousel.IsSelectionMandatory)
                {
                    isInteractable = true;
                    if (!ui.LargeCarousel.IsSelectionValid())
                    {
                        buttonText = ScriptLocalization.Script.LOSE_HP_BUTTON;
                    }
                }
                else if (ui.LargeCarousel.IsSelectionMandatory && ui.LargeCarousel.IsSelectionValid())
                {
                    isInteractable = true;
                }
            }
            else if (ui.LargeCarousel.SelectionMode == SelectionMode.Draw)
            {
                buttonText = ScriptLocalization.Script.DRAW_BUTTON;
                isInteractable = ui.LargeCarousel.IsSelectionValid();
            }
            else if (ui.LargeCarousel.SelectionMode == SelectionMode.LoseLife)
            {
                // LoseLife mode is always clickable: a valid selection means discarding, otherwise
                // losing life.
                isInteractable = true;
                if (ui.LargeCarousel.IsSelectionValid())
                {
                    buttonText = ScriptLocalization.Script.DISCARD_BUTTON;
                }
                else
                {
                    buttonText = ScriptLocalization.Script.LOSE_HP_BUTTON;
                }
            }
            else if (ui.LargeCarousel.SelectionMode == SelectionMode.Steal)
            {
                buttonText = ScriptLocalization.Script.STEAL_BUTTON;
                isInteractable = ui.LargeCarousel.IsSelectionValid();
            }
            else
            {
                // Any other mode, including None, gets a clickable confirm button.
                isInteractable = true;
                buttonText = ScriptLocalization.CONFIRM;
            }

            ui.ApplyActionButtonText.text = buttonText;
            ui.ApplyActionButton.interactable = isInteractable;
        }

        /// <summary>
        /// Prepares the panel around the large carousel and disables end-turn and special-action
        /// buttons until HideLargeCarouselCanvas calls RefreshButtons. Only one of the apply and
        /// close buttons is switched on here; HideLargeCarouselCanvas switches both off.
        /// </summary>
        public void ShowLargeCarouselCanvas(int quantityToSelect, string turnInformation, bool hasCardsInReserve)
        {
            ui.EndTurnButton.interactable = false;
            ui.SpecialActionButton.interactable = false;

            if (quantityToSelect > 0)
            {
                ui.ApplyActionButton.gameObject.SetActive(true);
            }
            else
            {
                ui.CloseLargeCarouselButton.gameObject.SetActive(true);
            }

            ui.TurnInformationPanel.gameObject.SetActive(!string.IsNullOrEmpty(turnInformation));
            // The hasCardsInReserve argument comes from whether the shown card list is non-empty
            // and switches between the card description panel and the no-card text.
            if (hasCardsInReserve)
            {
                ui.CardInformationPanel.gameObject.SetActive(true);
                ui.NoCardInReserveText.gameObject.SetActive(false);
            }
            else
            {
                ui.CardInformationPanel.gameObject.SetActive(false);
                ui.NoCardInReserveText.gameObject.SetActive(true);
            }
            ui.BackBanner.gameObject.SetActive(true);
            ui.CardInformationText.text = string.Empty;

            // The quantity is passed as the QUANTITY parameter of the localized text, for example
            // "2" when two cards must be chosen.
            _turnInformation = Tools.GetLocalizedString(turnInformation, "QUANTITY", quantityToSelect.ToString());
            RefreshLargeCarouselSelectionMessage();

            // DOKill stops any fade-out still running from HideLargeCarouselCanvas, so its
            // OnComplete cannot deactivate the canvas right after this show.
            if (ui.LargeCarousel.Visibility == Visibility.Hidden)
            {
                ui.LargeCarouselCanvasGroup.gameObject.SetActive(true);
                ui.LargeCarouselCanvasGroup.DOKill();
                ui.LargeCarouselCanvasGroup.DOFade(1f, 0.2f);
            }
        }

        /// <summary>
        /// Appends a select-more hint when more than one card is required. Example: 3 to select
        /// with 1 highlighted gives a space plus SELECT_MORE with QUANTITY_TO_SELECT = 2; when
        /// exactly 3 are highlighted, or only 1 is ever required, no hint is added.
        /// </summary>
        public void RefreshLargeCarouselSelectionMessage()
        {
            int quantityCardsToSelect = ui.LargeCarousel.QuantityCardsToSelect;
            int quantityCardsHighlighted = ui.LargeCarousel.Cards.FindAll(c => c.IsHighlighted).Count;
            string selectMoreText = string.Empty;

            if (quantityCardsToSelect > 1 && quantityCardsToSelect != quantityCardsHighlighted)
            {
                selectMoreText = " " + Tools.GetLocalizedString(ScriptLocalization.Script.SELECT_MORE, "QUANTITY_TO_SELECT", (quantityCardsToSelect - quantityCardsHighlighted).ToString());
            }

            ui.TurnInformationText.text = _turnInformation + selectMoreText;
        }

        /// <summary>
        /// Visibility becomes Hidden at once so ShowLargeCarouselCanvas can fade back in
        /// immediately, while the panel cleanup and RefreshButtons only run after the 0.2-second
        /// fade completes.
        /// </summary>
        public void HideLargeCarouselCanvas()
        {
            ui.LargeCarouselCanvasGroup.DOFade(0, 0.2f).OnComplete(() =>
            {
                ui.LargeCarouselCanvasGroup.gameObject.SetActive(false);
                RefreshButtons();
                ui.CloseLargeCarouselButton.gameObject.SetActive(false);
                ui.ApplyActionButton.gameObject.SetActive(false);
                ui.TurnInformationPanel.gameObject.SetActive(false);
                ui.CardInformationPanel.gameObject.SetActive(false);
                ui.BackBanner.gameObject.SetActive(false);
            });
            ui.LargeCarousel.Visibility = Visibility.Hidden;
        }

        public void ShowPlayerTabsPanel(int selectedPlayerIndex)
        {
            ShowPlayerTabsPanel(selectedPlayerIndex, 0);
        }

        /// <summary>
        /// Works only for the main local player during MainTurn. An index of -1 means the local
        /// player. Indexes are 1-based, so the tab for Index n is PlayerTabsUI[n - 1].
        /// </summary>
        public void ShowPlayerTabsPanel(int selectedPlayerIndex, int selectedCardIndex)
        {
            if (!LocalPlayer.IsMainPlayer || !GameplayManager.GameplayLogic.IsState(BangStates.MainTurn))
            {
                return;
            }

            var players = GameplayManager.GameplayLogic.GetPlayers();
            var playerRoles = GameplayManager.GameplayLogic.GetPlayerRoleGuessed();
            if (selectedPlayerIndex == -1)
            {
                selectedPlayerIndex = LocalPlayer.Index;
            }
            Model.Player player = players.Find(p => p.Index == selectedPlayerIndex);

            // Tabs are built only when the panel is first opened; later calls while it is open
            // just switch the shown player, text and table cards.
            if (!ui.PlayerTabsPanel.gameObject.activeSelf)
            {
                ui.PlayerTabsPanel.Show();
                ui.PlayerTabsUI.ForEach(pt => pt.gameObject.SetActive(false));
                for (int i = 0; i < players.Count; i++)
                {
                    PlayerTabUI playerTabUI = ui.PlayerTabsUI[i];
                    playerTabUI.gameObject.SetActive(true);
                    playerTabUI.ui.AvatarIcon.sprite = players[i].DataCharacter.AvatarIcon;
                    // The role sprite comes from the guessed roles keyed by each player's Index,
                    // not from the real roles.
                    playerTabUI.ui.PlayerRole.sprite = ResourceManager.Instance.PlayerRoleSprite[playerRoles[players[i].Index]];
                }
                if (!ui.PlayerTabsUI[selectedPlayerIndex - 1].ui.Toggle.isOn)
                {
                    ui.PlayerTabsUI[selectedPlayerIndex - 1].ui.Toggle.isOn = true;
                }
            }

            string playerName = player.Name;
            // Names of 20 characters or more are cut to their first 20 characters plus "...", so a
            // 25-character name shows as 20 characters followed by the ellipsis.
            if (playerName.Length >= 20)
            {
                playerName = playerName.Substring(0, 20) + "...";
            }
            ui.PlayerTabsPlayerNameLocParameters.SetParameterValue("PLAYER_NAME", playerName, true);
            ui.PlayerTabsPlayerNameLocParameters.SetParameterValue("CHARACTER_NAME", player.DataCharacter.Name, true);
            ui.PlayerTabSelectedPlayerAbilityText.text = player.DataCharacter.Ability;
            ui.ActiveDiscardUI.Hide();
            SidePanelView.Instance?.Hide();

            // The hide starts first and runs up to its first wait in the same frame, so earlier
            // large-carousel cards are returned before the selected player's table cards are
            // shown; the board is not refreshed afterwards.
            StartCoroutine(HideLargeCarousel(null, null, true, false));
            ui.MiniCarouselOnTable.Visibility = Visibility.Hidden;

            var cards = GameplayManager.GameplayLogic.GetPlayerCards(selectedPlayerIndex, CardZone.TABLE);
            // Quantity 0 and SelectionMode.None show the cards for viewing only, with the close
            // button instead of apply.
            StartCoroutine(ShowLargeCarousel(cards, 0, false, SelectionMode.None, string.Empty, selectedCardIndex));

            DeactivateLocalPlayerInfos();
        }

        /// <summary>
        /// Restores what ShowLargeCarousel narrowed: raycasts reach every layer again (mask -1) and
        /// the popup background blocks clicks again. Local controls are reactivated only when the
        /// panel was actually visible.
        /// </summary>
        public IEnumerator HidePlayerTabsPanel()
        {
            ui.ActiveDiscardUI.Show();
            SidePanelView.Instance?.Show(0.3f);

            if (ui.PlayerTabsPanel.Visibility == Visibility.Visible)
            {
                ui.PlayerTabsPanel.Hide();
                ui.PhysicsRaycaster.eventMask = -1;
                PopupManager.Instance.CanvasGroupBackground.blocksRaycasts = true;
                yield return ActivateLocalPlayerInfos(true);
            }

            yield return null;
        }

        /// <summary>
        /// Passing null as the new carousel makes ToggleCardCarousel hide the large carousel
        /// through its tracked coroutine.
        /// </summary>
        public void ClosePlayerTabPanel()
        {
            StartCoroutine(HidePlayerTabsPanel());
            ToggleCardCarousel(ui.LargeCarousel, null);
        }

        /// <summary>
        /// Slides the active-card slot down to y = -90 over 0.3 seconds; HideActiveSlot slides it
        /// back up to y = 246.
        /// </summary>
        public IEnumerator ShowActiveSlot()
        {
            yield return ui.ActiveSlot.rectTransform.DOAnchorPosY(-90f, 0.3f).SetEase(Ease.OutCubic).WaitForCompletion();
        }

        public void HideActiveSlot()
        {
            // Each StoreCardToCarousel(card, null) removes the card from ActiveCarousel.Cards and
            // pools it, so the loop ends once the carousel is empty.
            while (ui.ActiveCarousel.Cards.Count > 0)
            {
                CardUI card = ui.ActiveCarousel.Cards.First();
                StoreCardToCarousel(card, null);
            }
            ui.ActiveSlot.rectTransform.DOAnchorPosY(246f, 0.3f).SetEase(Ease.InCubic);
        }

        public bool IsLargeCarouselVisible()
        {
            return ui.LargeCarousel.Visibility == Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// When immediate, every tween and the wait last 0 seconds; otherwise all fade and slide
        /// over 0.2 seconds.
        /// </summary>
        public IEnumerator HideLocalPlayerInfos(bool immediate)
        {
            var duration = immediate ? 0f : 0.2f;
            ui.PlayerInfosCanvasGroup.DOFade(0, duration);
            ui.PlayerHUDCanvasGroup.DOFade(0, duration);
            ui.LocalCardItemsCanvasGroup.DOFade(0, duration);
            ui.CardHolderHand.DOAnchorPosY(-100, duration);

            yield return new WaitForSeconds(duration);
        }

        /// <summary>
        /// Fades always take 0.2 seconds; the argument only decides whether the caller waits 0.2
        /// seconds or continues at once.
        /// </summary>
        public IEnumerator ShowLocalPlayerInfos(bool waitForCompletion)
        {
            float duration = waitForCompletion ? 0.2f : 0f;

            ui.PlayerInfosCanvasGroup.DOFade(1, 0.2f);
            ui.PlayerHUDCanvasGroup.DOFade(1, 0.2f);
            ui.LocalCardItemsCanvasGroup.DOFade(1, 0.2f);
            ui.CardHolderHand.DOAnchorPosY(0, 0.2f);

            yield return new WaitForSeconds(duration);
        }

        /// <summary>
        /// Unlike ShowLocalPlayerInfos, this also makes the controls interactable and kills running
        /// HUD tweens, so a fade to 0 from DeactivateLocalPlayerInfos cannot override this fade
        /// back to 1.
        /// </summary>
        public IEnumerator ActivateLocalPlayerInfos(bool waitForCompletion)
        {
            float duration = waitForCompletion ? 0.2f : 0f;

            ui.PlayerInfosCanvasGroup.interactable = true;
            ui.PlayerInfosCanvasGroup.DOFade(1, 0.2f);
            ui.LocalCardItemsCanvasGroup.DOFade(1, 0.2f);
            ui.PlayerHUDCanvasGroup.DOKill();
            ui.PlayerHUDCanvasGroup.DOFade(1, 0.2f);
            ui.CardHolderHand.DOAnchorPosY(0, 0.2f);

            yield return new WaitForSeconds(duration);
        }

        /// <summary>
        /// Dims rather than hides: the info and card-item groups fade to 0.6 alpha, the HUD fades
        /// out fully and the hand slides down by 100.
        /// </summary>
        public void DeactivateLocalPlayerInfos()
        {
            ui.PlayerInfosCanvasGroup.interactable = false;
            ui.PlayerInfosCanvasGroup.DOFade(0.6f, 0.2f);
            ui.LocalCardItemsCanvasGroup.DOFade(0.6f, 0.2f);
            ui.PlayerHUDCanvasGroup.DOKill();
            ui.PlayerHUDCanvasGroup.DOFade(0, 0.2f);
            ui.CardHolderHand.DOAnchorPosY(-100, 0.2f);
        }

        /// <summary>
        /// Has an empty body, so calling it changes nothing.
        /// </summary>
        public void DeactivateSpecialActionButton()
        {
        }

        /// <summary>
        /// Marks each listed player's slice as in range, waits for PickPlayer to answer the prompt,
        /// then clears every in-range mark whatever the answer. Players are matched by Index.
        /// </summary>
        public IEnumerator<YieldUserInteraction> ChoosePlayer(List<Model.Player> playersAvailable, string informationText)
        {
            ui.TurnInformationPanel.gameObject.SetActive(true);
            ui.TurnInformationText.text = informationText;
            ui.LargeCarouselCanvasGroup.gameObject.SetActive(true);
            ui.LargeCarouselCanvasGroup.DOFade(1f, 0.2f);

            ui.CardInformationPanel.gameObject.SetActive(false);

            ui.PlayersUI.FindAll(pui => playersAvailable.Exists(pa => pa.Index == pui.Player.Index)).ForEach(pui => pui.SetInRange());
            RefreshButtons();

            _currentUserInteraction = new YieldUserInteraction();
            yield return _currentUserInteraction;

            ui.PlayersUI.ForEach(pui => pui.SetNotInRange());
        }

        /// <summary>
        /// The popup is filled from the logic's local, main, current-card and current-player state;
        /// its turn text is then overwritten with questionText. After the answer, local controls
        /// and mini carousels return without waiting.
        /// </summary>
        public IEnumerator<YieldUserInteraction> ShowMessage(string questionText, MessageType messageType)
        {
            HideCarousels(false, true);
            DeactivateLocalPlayerInfos();

            ui.MessagePopup.Show(
                GameplayManager.GameplayLogic.LocalPlayer,
                GameplayManager.GameplayLogic.MainPlayer,
                GameplayManager.GameplayLogic.CurrentCard,
                GameplayManager.GameplayLogic.CurrentPlayer.IsMainPlayer,
                questionText,
                messageType);

            ui.MessagePopup.ui.TurnText.text = questionText;

            _currentUserInteraction = new YieldUserInteraction();
            yield return _currentUserInteraction;

            StartCoroutine(ActivateLocalPlayerInfos(false));
            StartCoroutine(ShowCarousels());
        }

        /// <summary>
        /// Deletes the local save first, so a finished local game cannot be resumed. Then it shows
        /// the winner banner, waits for the user, and reveals one poster per player.
        /// </summary>
        public IEnumerator ShowGameOver(GameOverType gameOverType)
        {
            SidePanelView.Instance?.Hide();

            if (PersistenceManager.Persistence.IsLocalGame())
            {
                (GameplayManager.GameplayLogic as BangLocalGameplayLogic).DeleteSavedGame();
            }

            ui.GameOverPanel.Show();
            ui.GameOverPlayerPosters.ForEach(goui => goui.gameObject.SetActive(false));

            List<Model.Player> goodGuys = new List<Model.Player>();
            List<Model.Player> badGuys = new List<Model.Player>();
            List<Model.Player> renegadeGuys = new List<Model.Player>();
            List<Model.Player> slaughterbandGuys = new List<Model.Player>();
            List<Model.Player> players = new List<Model.Player>();

            // The logic fills the four lists; players are shown in that list order, and only
            // members of the first two lists count as winners on the posters.
            GameplayManager.GameplayLogic.GetGameOverPlayersLists(gameOverType, goodGuys, badGuys, renegadeGuys, slaughterbandGuys);
            players.AddRange(goodGuys);
            players.AddRange(badGuys);
            players.AddRange(renegadeGuys);
            players.AddRange(slaughterbandGuys);

            List<Model.Player> winners = new List<Model.Player>();
            winners.AddRange(goodGuys);
            winners.AddRange(badGuys);
            if (gameOverType == GameOverType.SheriffVictory)
            {
                // The sheriff text depends on the table size: 4 players gives SHERIFF_WINS, 5 or 6
                // (or fewer than 4) the deputy text, 7 the 7-player text and 8 or more the
                // 8-player text.
                if (players.Count == 4)
                {
                    ui.WinnersText.text = ScriptLocalization.Game.SHERIFF_WINS;
                }
                else if (players.Count <= 6)
                {
                    ui.WinnersText.text = ScriptLocalization.Game.SHERIFF_AND_DEPUTY_WINS;
                }
                else if (players.Count == 7)
                {
                    ui.WinnersText.text = ScriptLocalization.Game.SHERIFF_AND_DEPUTIES_WINS_7_PLAYERS;
                }
                else
                {
                    ui.WinnersText.text = ScriptLocalization.Game.SHERIFF_AND_DEPUTIES_WINS_8_PLAYERS;
                }
            }

            if (gameOverType == GameOverType.OutlawVictory)
            {
                ui.WinnersText.text = ScriptLocalization.Game.OUTLAWS_WINS;
            }

            if (gameOverType == GameOverType.RenegadeVictory)
            {
                ui.WinnersText.text = ScriptLocalization.Game.RENEGADE_WINS;
            }

            // Alpha is reset to 0 so the banner always fades in from invisible.
            ui.WinnersCanvasGroup.alpha = 0;

            yield return new WaitForSeconds(0.2f);

            yield return ui.WinnersCanvasGroup.DOFade(1f, 0.2f);

            _currentUserInteraction = new YieldUserInteraction();
            yield return _currentUserInteraction;

            yield return ui.WinnersCanvasGroup.DOFade(0f, 0.2f);

            // Posters appear one after another, and GameOverPlayerPosters needs at least one entry
            // per player.
            for (int i = 0; i < players.Count; i++)
            {
                Model.Player player = players[i];
                yield return ui.GameOverPlayerPosters[i].Show(player, winners.Contains(player));
            }
            ui.GameOverExitButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// The Odin [Button] attribute lets this be run from the inspector. It stops when there are
        /// no seats or the game is over, so the final screen is not redrawn.
        /// </summary>
        [Button]
        public void RefreshBoard(bool refreshSymbols = true, bool refreshCards = true)
        {
            if (GameplayManager.GameplayLogic.GameState.PlayerSeats.Count == 0 ||
                GameplayManager.GameplayLogic.IsGameOverOrGameOutcome())
            {
                return;
            }

            // The discard pile is refreshed before the logic's player refresh; the rest below
            // relies on the refreshed players.
            if (refreshCards)
            {
                RefreshDiscard();
            }
            GameplayManager.GameplayLogic.RefreshPlayers();
            RefreshButtons();

            var players = GameplayManager.GameplayLogic.GetPlayers();
            var playerRoles = GameplayManager.GameplayLogic.GetPlayerRoleGuessed();
            // Slices are visited starting at the local player's seat. Example with 5 seats and
            // local Index 3: i = 0..4 gives playerIndex 2, 3, 4, 0, 1, each slice drawn once with
            // player Index playerIndex + 1.
            for (int i = 0; i < GameplayManager.GameplayLogic.GameState.PlayerSeats.Count; i++)
            {
                int playerIndex = (LocalPlayer.Index - 1 + i) % GameplayManager.GameplayLogic.GameState.PlayerSeats.Count;
                Model.Player player = players.Find(p => p.Index == playerIndex + 1);
                PlayerUI playerUI = ui.PlayersUI[playerIndex];
                PlayerHUD playerHUD = ui.PlayersHUD[playerIndex];

                playerUI.RefreshSliceMaterial(player);
                playerHUD.Refresh(player, playerRoles[player.Index]);

                // Only the local player's hand and reserve are rebuilt, so other players'
                // carousels keep whatever cards they hold.
                if (refreshCards && player.IsLocalPlayer)
                {
                    RefreshPlayerCards(playerUI);
                }

                if (refreshSymbols)
                {
                    RefreshPlayerCardSymbols(playerUI);
                }
            }
        }

        /// <summary>
        /// Shows the most recently discarded card as the discard pile's only card.
        /// </summary>
        public void RefreshDiscard()
        {
            Card topCard = GameplayManager.GameplayLogic.GetLastDiscardedCard(1).First();
            if (topCard != null)
            {
                CardUI discardedCard = GetPlayerCardUI(topCard);
                // The carousel is cleared after the CardUI is found; if that CardUI was already on
                // the discard pile, it goes to the pool and the next line pulls it back, leaving
                // exactly one card.
                ClearCarousel(ui.DiscardCarousel);
                discardedCard.Init(topCard);
                StoreCardToCarousel(discardedCard, ui.DiscardCarousel);
                ui.DiscardCarousel.RefreshImmediate();
                // The sprite mask switched on here is switched off again by GetInactiveCardUI when
                // the object is reused.
                discardedCard.ShowSpriteMask(true);
            }
        }

        /// <summary>
        /// Local interaction means the local player is the main player, the state is MainTurn and
        /// no card is held beyond Normal or Focused. Only then are local controls activated and
        /// end-turn enabled.
        /// </summary>
        public void RefreshButtons()
        {
            if (GameplayManager.GameplayLogic.GameState.PlayerSeats.Count == 0)
            {
                return;
            }
            
            bool isLocalInteraction = LocalPlayer.IsMainPlayer && GameplayManager.GameplayLogic.State == BangStates.MainTurn
                && (InputManager.Instance.CurrentCard == null || InputManager.Instance.CurrentCard.IsStatus(CardUIStatus.Normal, CardUIStatus.Focused));

            if (isLocalInteraction)
            {
                StartCoroutine(ActivateLocalPlayerInfos(false));    
            }

            ui.EndTurnButton.interactable = isLocalInteraction;

            // The special button is hidden first, then shown only if the local player has an
            // IActionOnButton ability; it is clickable only when that ability wants the button and
            // local interaction is allowed.
            ui.SpecialActionButton.gameObject.SetActive(false);
            
            IActionOnButton action = LocalPlayer.GetAbility<IActionOnButton>();
            if (action != null)
            {
                ui.SpecialActionButton.gameObject.SetActive(true);
                ui.SpecialActionButton.interactable = action.ShowButton(LocalPlayer) && isLocalInteraction;
            }
            ui.PlayerInfosCanvasGroup.interactable = isLocalInteraction;
        }

        /// <summary>
        /// Coroutine wrapper for the PlayerUI overload, looking up the slice by player Index.
        /// </summary>
        public IEnumerator RefreshPlayerCards(int playerId)
        {
            PlayerUI playerUI = GetPlayerUI(playerId);
            RefreshPlayerCards(playerUI);
            yield return null;
        }

        /// <summary>
        /// Syncs a slice's hand and reserve carousels with the logic. Every card the logic returns
        /// is placed in hand or reserve and removed from the leftover list; leftovers are pooled.
        /// Example: hand {4, 7}, reserve {9}, logic returns 4 in hand and 9 in reserve, so card 7
        /// goes back to the pool.
        /// </summary>
        public void RefreshPlayerCards(PlayerUI playerUI)
        {
            List<int> cardIdToRefresh = playerUI.CarouselInHand.Cards.ConvertAll(c => c.Card.Id);
            cardIdToRefresh.AddRange(playerUI.CarouselInReserve.Cards.ConvertAll(c => c.Card.Id));

            var cards = GameplayManager.GameplayLogic.GetPlayerCards(playerUI.Player.Index, CardZone.ALL);

            for (int i = 0; i < cards.Count; i++)
            {
                // Every card that is not in HAND goes to the reserve carousel, since CardZone.ALL
                // may return other zones too.
                Carousel carousel = (cards[i].Zone == CardZone.HAND) ? playerUI.CarouselInHand : playerUI.CarouselInReserve;
                CardUI cardUI = GetPlayerCardUI(cards[i]);
                cardUI.Init(cards[i]);
                cardIdToRefresh.Remove(cardUI.Card.Id);

                StoreCardToCarousel(cardUI, carousel);
            }

            playerUI.CarouselInHand.Cards.FindAll(c => cardIdToRefresh.Contains(c.Card.Id)).ForEach(c => StoreCardToCarousel(c, null));
            playerUI.CarouselInReserve.Cards.FindAll(c => cardIdToRefresh.Contains(c.Card.Id)).ForEach(c => StoreCardToCarousel(c, null));

        }

        /// <summary>
        /// Updates the symbols each table card shows on a slice, one SymboleCard value at a time,
        /// skipping None; every other value is looked up in playerUI.CardItems.
        /// </summary>
        public void RefreshPlayerCardSymbols(PlayerUI playerUI)
        {
            var playedCards = GameplayManager.GameplayLogic.GetPlayerCards(playerUI.Player.Index, CardZone.TABLE);

            foreach (SymboleCard symbole in Enum.GetValues(typeof(SymboleCard)))
            {
                if (symbole != SymboleCard.None)
                {
                    var cardForThisSymboleCard = playedCards.FindAll(c => c.DataCard.SymboleCard == symbole);

                    if (!playerUI.CardItems.ContainsKey(symbole))
                    {
                        Debug.LogWarning(string.Format("RefreshPlayerCardSymbols {0} - Symbole {1} not found", playerUI.Player, symbole));
                    }
                    CardItemUI cardItemUI = playerUI.CardItems[symbole];

                    // Dynamite is animated only on a change: it appears when the first dynamite
                    // card arrives and disappears when none is left.
                    if (symbole == SymboleCard.Dynamite)
                    {
                        if (!cardItemUI.IsActive() && cardForThisSymboleCard.Count > 0)
                        {
                            StartCoroutine(ShowDynamite(playerUI));
                        }
                        else if (cardItemUI.IsActive() && cardForThisSymboleCard.Count == 0)
                        {
                            StartCoroutine(HideDynamite(playerUI));
                        }
                    }
                    else
                    {
                        // The local player's symbols are also mirrored in the screen-space
                        // LocalCardItemsUI panel.
                        if (playerUI.Player.IsLocalPlayer)
                        {
                            ui.LocalCardItemsUI[symbole].Refresh(cardForThisSymboleCard);
                        }
                        cardItemUI.Refresh(cardForThisSymboleCard);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same local-first seat order as RefreshBoard, but only calls PlayerUI.Refresh
        /// without touching HUDs, cards or symbols.
        /// </summary>
        public void RefreshPlayersUI()
        {
            List<Model.Player> players = GameplayManager.GameplayLogic.GetPlayers();
            for (int i = 0; i < GameplayManager.GameplayLogic.GameState.PlayerSeats.Count; i++)
            {
                int playerIndex = (LocalPlayer.Index - 1 + i) % GameplayManager.GameplayLogic.GameState.PlayerSeats.Count;
                Model.Player player = players.Find(p => p.Index == playerIndex + 1);
                PlayerUI playerUI = ui.PlayersUI[playerIndex];
                playerUI.Refresh(player);
            }
        }

        /// <summary>
        /// Last show or hide started by ToggleCardCarousel; it is stopped before a new one starts,
        /// so two of them never run together.
        /// </summary>
        Coroutine _carouselCoroutine = null;
        public void ToggleCardCarousel(Carousel currentCarousel, Carousel newCarousel, int selectedCardIndex = 0)
        {
            // Showing happens only when the target is the large carousel; any other target,
            // including null, hides it.
            bool show = (newCarousel == ui.LargeCarousel);

            if (_carouselCoroutine != null)
            {
                StopCoroutine(_carouselCoroutine);
            }
            if (show)
            {
                // The card list is copied before showing, because ShowLargeCarousel moves these
                // CardUIs out of currentCarousel.Cards.
                var cards = new List<CardUI>(currentCarousel.Cards);
                _carouselCoroutine = StartCoroutine(ShowLargeCarousel(cards.ConvertAll(c => c.Card),
                    0, false, SelectionMode.None, string.Empty, selectedCardIndex));
            }
            else
            {
                _carouselCoroutine = StartCoroutine(HideLargeCarousel(null, null, false, false));
            }
        }

        /// <summary>
        /// Moves the given cards into the large carousel and yields a fresh prompt. ResumeAction,
        /// CancelAction, PickPlayerAsync and the other handlers answer it. A mandatory selection
        /// marks every card available first.
        /// </summary>
        public IEnumerator<YieldUserInteraction> ShowLargeCarousel(List<Card> cards, int quantityToSelect, bool isSelectionMandatory, SelectionMode selectionMode, string turnInformation, int selectedCardIndex = 0)
        {
            List<Carousel> carousels = new List<Carousel>();

            if (isSelectionMandatory)
            {
                cards.ForEach(c => c.IsAvailable = true);
            }

            var cardUIsInLargeCarousel = new List<CardUI>();

            for (int i = 0; i < cards.Count; i++)
            {
                var card = cards[i];
                CardUI cardUI = null;

                // Hand and reserve cards reuse their existing CardUI, which keeps its home
                // CarouselParent. Other zones get a pooled CardUI parked in PickCarousel first, so
                // PickCarousel becomes its home when the large carousel closes.
                if (card.Zone == CardZone.HAND || card.Zone == CardZone.RESERVE)
                {
                    cardUI = GetPlayerCardUI(card);
                }
                else
                {
                    cardUI = GetInactiveCardUI();
                    StoreCardToCarousel(cardUI, ui.PickCarousel);
                    ui.PickCarousel.RefreshImmediate();
                }

                cardUIsInLargeCarousel.Add(cardUI);
                cardUI.Init(card);
            }

            SidePanelView.Instance?.Hide();

            // The local player's hand and reserve carousels are hidden below while the large
            // carousel is open.
            carousels.Add(GetPlayerUI(LocalPlayer.Index).CarouselInHand);
            carousels.Add(GetPlayerUI(LocalPlayer.Index).CarouselInReserve);

            // Storing into the large carousel leaves CarouselParent unchanged, which is how
            // HideLargeCarousel knows where each card returns.
            cardUIsInLargeCarousel.ForEach(c => StoreCardToCarousel(c, ui.LargeCarousel));

            // When every card must be chosen, for example 2 of 2, all are highlighted in advance.
            if (quantityToSelect == cards.Count)
            {
                cardUIsInLargeCarousel.ForEach(c => c.Highlight(false));
            }

            ui.LargeCarousel.SelectionMode = selectionMode;
            ui.LargeCarousel.QuantityCardsToSelect = quantityToSelect;
            ui.LargeCarousel.IsSelectionMandatory = isSelectionMandatory;

            DeactivateLocalPlayerInfos();
            ShowLargeCarouselCanvas(quantityToSelect, turnInformation, cards.Count > 0);
            RefreshCarouselButtons();

            // An index past the end, such as 0 with an empty list, focuses nothing and resets the
            // selection instead.
            if (selectedCardIndex < ui.LargeCarousel.Cards.Count)
            {
                ui.LargeCarousel.Cards[selectedCardIndex].ChangeStatus(CardUIStatus.Focused);
            }
            else
            {
                CancelCardSelection();
            }

            ui.LargeCarousel.RefreshAnimated();

            carousels.ForEach(c => StartCoroutine(c.Hide(true)));

            // Only the FrontCard layer is hit by physics raycasts, which StoreCardToCarousel
            // assigns to large- and active-carousel cards; the popup background stops blocking
            // clicks. HidePlayerTabsPanel and HideLargeCarousel restore both.
            ui.PhysicsRaycaster.eventMask = 1 << LayerMask.NameToLayer("FrontCard");
            PopupManager.Instance.CanvasGroupBackground.blocksRaycasts = false;

            SoundManager.Instance.PlayShoveCard();

            StartCoroutine(TutorialManager.Instance?.GameEventTriggered(GameEvents.LargeCarouselIsShown));

            _currentUserInteraction = new YieldUserInteraction();
            yield return _currentUserInteraction;
        }

        /// <summary>
        /// Sends every large-carousel card home or to its chosen destination, closes the panel,
        /// restores raycasts and, after the carousel's animation time, optionally refreshes the
        /// board without symbols.
        /// </summary>
        public IEnumerator HideLargeCarousel(List<Card> selectedCards = null,
            CardZone? cardZone = null,
            bool hideMiniCarousel = false,
            bool refreshBoard = true)
        {
            if (ui.LargeCarousel.Cards.Count > 0)
            {
                // A card already Selected for play keeps its state; anything else is reset through
                // CancelCardSelection.
                if (InputManager.Instance.CurrentCard?.Status != CardUIStatus.Selected)
                {
                    CancelCardSelection();
                }

                // A copy is iterated because StoreCardToCarousel removes each card from
                // LargeCarousel.Cards.
                List<CardUI> cardCopy = new List<CardUI>(ui.LargeCarousel.Cards);
                cardCopy.ForEach(c => c.UnHighlight());

                // Chosen cards go to the discard pile when cardZone is DISCARD and to the current
                // player's hand in every other case, including null.
                Carousel selectedCardsDestination = cardZone == Domain.Cards.CardZone.DISCARD ? ui.DiscardCarousel : CurrentPlayerUI.CarouselInHand;
                // The first card's owner is treated as the source of all cards for the symbol
                // refresh below.
                PlayerUI sourcePlayerUI = GetPlayerUI(ui.LargeCarousel.Cards.First().Card.PlayerIndex);
                // Only a HAND destination names a destination slice; otherwise it is null and
                // MoveCardSymbol skips it.
                PlayerUI destinationPlayerUI = cardZone == Domain.Cards.CardZone.HAND ? LocalPlayerUI : null;

                List<Carousel> carouselList = new List<Carousel>();
                foreach (CardUI cardUI in cardCopy)
                {
                    bool isSelected = selectedCards?.Exists(c => c.Id == cardUI.Card.Id) ?? false;
                    // A chosen card is always turned face up; an unchosen card keeps the back it
                    // had.
                    cardUI.Card.ShowBack = !isSelected && cardUI.Card.ShowBack;
                    cardUI.Refresh();
                    Carousel carousel = isSelected ? selectedCardsDestination : cardUI.CarouselParent;
                    carouselList.Add(carousel);
                    StoreCardToCarousel(cardUI, carousel);
                }

                // Distinct makes each touched carousel animate once even when many cards went to
                // it.
                carouselList.Distinct().ToList().ForEach(c => c.RefreshAnimated());

                if (selectedCards != null)
                {
                    foreach (Card card in selectedCards)
                    {
                        // Symbols are refreshed per chosen card only when source and destination
                        // slices differ.
                        if (sourcePlayerUI != destinationPlayerUI)
                        {
                            StartCoroutine(MoveCardSymbol(sourcePlayerUI, destinationPlayerUI, card.DataCard));
                        }
                    }
                }
            }

            ui.LargeCarousel.SelectionMode = SelectionMode.None;

            // Closing the mini carousels replaces the current player's hand and reserve refresh.
            if (hideMiniCarousel)
            {
                HideCarousels(false, false);
            }
            else
            {
                CurrentPlayerUI.CarouselInHand.RefreshAnimated();
                CurrentPlayerUI.CarouselInReserve.RefreshAnimated();
            }

            StartCoroutine(ActivateLocalPlayerInfos(false));

            // The side panel returns only when the player tabs are not open.
            if (ui.PlayerTabsPanel.Visibility == Visibility.Hidden)
            {
                SidePanelView.Instance?.Show(0.3f);
            }
            HideLargeCarouselCanvas();
            ui.PhysicsRaycaster.eventMask = -1;
            PopupManager.Instance.CanvasGroupBackground.blocksRaycasts = true;

            // The wait lets returning cards finish moving before the board is redrawn.
            yield return new WaitForSeconds(ui.LargeCarousel.SpeedAnimation);

            if (refreshBoard)
            {
                RefreshBoard(false);
            }

        }

        /// <summary>
        /// Pools every card of a carousel; a copy is iterated because each move edits
        /// carousel.Cards.
        /// </summary>
        void ClearCarousel(Carousel carousel)
        {
            List<CardUI> cardCopy = new List<CardUI>(carousel.Cards);
            cardCopy.ForEach(c => StoreCardToCarousel(c, null));
        }

        /// <summary>
        /// The one routine that moves a CardUI. It removes the card from its current carousel, adds
        /// it to the target without duplicating, keeps MaxCardInHand equal to the card count, and
        /// reparents it. A null target deactivates it into CardsCache.
        /// </summary>
        void StoreCardToCarousel(CardUI cardUI, Carousel carousel)
        {
            if (cardUI.CarouselShown != null)
            {
                cardUI.CarouselShown.Cards.Remove(cardUI);
                cardUI.CarouselShown.MaxCardInHand = cardUI.CarouselShown.Cards.Count;
            }

            if (carousel != null)
            {
                ui.CardsCache.Remove(cardUI);
                
                if (!carousel.Cards.Contains(cardUI))
                {
                    carousel.Cards.Add(cardUI);
                }
                carousel.MaxCardInHand = carousel.Cards.Count;
                cardUI.CarouselShown = carousel;

                // Large and active carousels are temporary views: their cards go on the FrontCard
                // layer and keep their old CarouselParent. Any other carousel becomes the card's
                // new home.
                if (carousel == ui.LargeCarousel || carousel == ui.ActiveCarousel)
                {
                    cardUI.gameObject.layer = LayerMask.NameToLayer("FrontCard");
                }
                else
                {
                    cardUI.gameObject.layer = LayerMask.NameToLayer("Card");
                    cardUI.CarouselParent = carousel;
                }

                cardUI.gameObject.SetActive(true);
                cardUI.transform.SetParent(carousel.transform, true);
            }
            else
            {
                // A pooled card belongs to no carousel, so both links are cleared before it is
                // parked and deactivated.
                cardUI.CarouselParent = null;
                cardUI.CarouselShown = null;
                cardUI.transform.SetParent(ui.CardsCacheParent, true);
                cardUI.gameObject.SetActive(false);

                // The cache check keeps a card from being listed twice when it is pooled again.
                if (!ui.CardsCache.Contains(cardUI))
                {
                    ui.CardsCache.Add(cardUI);
                }
            }
        }

        /// <summary>
        /// Immediate mode hides both mini carousels at once and returns; otherwise their hide
        /// coroutines run, with a delay unless withDelay is false.
        /// </summary>
        public void HideCarousels(bool immediate, bool withDelay = true)
        {
            if (immediate)
            {
                ui.MiniCarousel.HideImmediate();
                ui.MiniCarouselOnTable.HideImmediate();
                return;
            }
            StartCoroutine(ui.MiniCarouselOnTable.Hide(withDelay));
            StartCoroutine(ui.MiniCarousel.Hide(withDelay));
        }

        /// <summary>
        /// Refreshes both mini carousels only when the main one is hidden or hiding, then waits 0.5
        /// seconds; a visible carousel returns at once.
        /// </summary>
        public IEnumerator ShowCarousels()
        {
            if (ui.MiniCarousel.Visibility == Visibility.Hidden || ui.MiniCarousel.Visibility == Visibility.Hiding)
            {
                ui.MiniCarouselOnTable.RefreshCards(true, true);
                ui.MiniCarousel.RefreshCards(true, true);
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// The -1 player id is ignored for discard and active moves, because those zones are found
        /// through ui.Carousels.
        /// </summary>
        public IEnumerator MoveCardToDiscard(Card card, bool moveCardToCenterTable)
        {
            yield return MoveCard(card, -1, CardZone.DISCARD, moveCardToCenterTable);
        }

        public IEnumerator MoveCardToActive(Card card)
        {
            yield return MoveCard(card, -1, CardZone.ACTIVE, false);
        }

        /// <summary>
        /// Reserve moves always pass through the center of the table.
        /// </summary>
        public IEnumerator MoveCardToReserve(Card card, int targetPlayerIndex)
        {
            yield return MoveCard(card, targetPlayerIndex, CardZone.RESERVE, true);
        }

        public IEnumerator MoveCardToHand(Card card, int targetPlayerIndex, bool moveCardToCenterTable)
        {
            yield return MoveCard(card, targetPlayerIndex, CardZone.HAND, moveCardToCenterTable);
        }

        /// <summary>
        /// Animates a card from its current zone to a target zone or player, optionally pausing at
        /// the table center, then refreshes symbols when a reserve is involved.
        /// </summary>
        public IEnumerator MoveCard(Card card, int toPlayerId, CardZone toCardZone, bool moveCardToCenterTable, bool forceShowBack = false)
        {
            PlayerUI fromPlayerUI = null;
            PlayerUI toPlayerUI = null;
            Carousel fromCarousel = null;

            // Shared zones resolve through ui.Carousels. Any other zone is the owner's hand when
            // it is HAND and the owner's reserve otherwise; fromPlayerUI stays null for shared
            // zones.
            if (ui.Carousels.ContainsKey(card.Zone))
            {
                fromCarousel = ui.Carousels[card.Zone];
            }
            else
            {
                fromPlayerUI = GetPlayerUI(card.PlayerIndex);
                fromCarousel = (card.Zone == CardZone.HAND) ? fromPlayerUI.CarouselInHand : fromPlayerUI.CarouselInReserve;
            }

            Carousel toCarousel;
            if (ui.Carousels.ContainsKey(toCardZone))
            {
                toCarousel = ui.Carousels[toCardZone];
            }
            else
            {
                toPlayerUI = GetPlayerUI(toPlayerId);
                toCarousel = (toCardZone == CardZone.HAND) ? toPlayerUI.CarouselInHand : toPlayerUI.CarouselInReserve;
            }

            CardUI cardUI = GetPlayerCardUI(card);
            if (cardUI != null)
            {
                // The face shows when the card goes to the local player, passes the center, goes
                // to active or discard, or leaves the discard pile. Example: an opponent's card
                // moved from one opponent's hand to another's without the center stop stays face
                // down; forceShowBack always hides it.
                bool isCardFaceVisible = toPlayerId == LocalPlayer.Index || moveCardToCenterTable
                                           || toCardZone == CardZone.ACTIVE || toCardZone == CardZone.DISCARD
                                           || fromCarousel.CardZone == CardZone.DISCARD;
                card.ShowBack = forceShowBack || !isCardFaceVisible;

                // Cards on active, board or discard are always shown available.
                if (toCardZone == CardZone.ACTIVE || toCardZone == CardZone.BOARD || toCardZone == CardZone.DISCARD)
                {
                    card.IsAvailable = true;
                }

                cardUI.Init(card);
                // Input is reset before the move so no held card is still focused while this one
                // animates.
                CancelCardSelection();
                cardUI.ChangeStatus(CardUIStatus.Moving);

                // Center stop: the card settles in CenterCarousel and stays 0.75 seconds before
                // moving on.
                if (moveCardToCenterTable)
                {
                    yield return MoveCardToCarousel(cardUI, ui.CenterCarousel);
                    yield return new WaitForSeconds(0.75f);
                }

                yield return MoveCardToCarousel(cardUI, toCarousel);

                cardUI.ChangeStatus(CardUIStatus.Normal);

                // Either end being a reserve triggers a symbol refresh for the known source and
                // target slices; nulls are skipped in MoveCardSymbol.
                if (toCardZone == CardZone.RESERVE || card.Zone == CardZone.RESERVE)
                {
                    StartCoroutine(MoveCardSymbol(fromPlayerUI, toPlayerUI, card.DataCard));
                }
            }

            yield return null;
        }

        /// <summary>
        /// Stores the card, animates the target carousel, plays the shove sound and waits until the
        /// target carousel stops animating.
        /// </summary>
        private IEnumerator MoveCardToCarousel(CardUI cardUI, Carousel carousel)
        {
            StoreCardToCarousel(cardUI, carousel);

            carousel?.RefreshAnimated();
            cardUI.CarouselShown?.RefreshAnimated();

            SoundManager.Instance.PlayShoveCard();

            yield return new WaitWhile(() => carousel.IsAnimating);
        }

        /// <summary>
        /// Redraws symbols for each non-null slice; the card data argument is not read.
        /// </summary>
        IEnumerator MoveCardSymbol(PlayerUI fromPlayerUI, PlayerUI toPlayerUI, DataCard dataCard)
        {
            if (fromPlayerUI != null)
            {
                RefreshPlayerCardSymbols(fromPlayerUI);
            }
            if (toPlayerUI != null)
            {
                RefreshPlayerCardSymbols(toPlayerUI);
            }
            yield return null;
        }

        /// <summary>
        /// The card reference is kept before CancelCardSelection, which clears
        /// InputManager.Instance.CurrentCard. The card then animates back into its home carousel
        /// for that carousel's animation time before becoming Normal.
        /// </summary>
        public IEnumerator ReleaseSelectedCard()
        {
            if (InputManager.Instance.CurrentCard != null)
            {
                CardUI cardUI = InputManager.Instance.CurrentCard;
                CancelCardSelection();
                cardUI.ChangeStatus(CardUIStatus.Moving);
                SoundManager.Instance.PlayShoveCard();
                cardUI.CarouselParent.RefreshAnimated();
                yield return new WaitForSeconds(cardUI.CarouselParent.SpeedAnimation);
                cardUI.ChangeStatus(CardUIStatus.Normal);
                StartCoroutine(TutorialManager.Instance?.GameEventTriggered(GameEvents.CardReleased));

            }
            yield return null;
        }

        /// <summary>
        /// The board is refreshed first, so the HUD already shows the new life when the animation
        /// plays. A positive amount plays Heal; zero or negative plays Hit when isAnimationHit is
        /// set and Damage otherwise.
        /// </summary>
        public IEnumerator ChangeLife(int targetPlayer, int lifeAmount, bool isAnimationHit = false)
        {
            RefreshBoard();
            PlayerUI playerUI = GetPlayerUI(targetPlayer);

            if (lifeAmount > 0)
            {
                yield return playerUI.PlayAnimation(PlayerAnimation.Heal);
            }
            else if (isAnimationHit)
            {
                yield return playerUI.PlayAnimation(PlayerAnimation.Hit);
            }
            else
            {
                yield return playerUI.PlayAnimation(PlayerAnimation.Damage);
            }
        }

        /// <summary>
        /// A jailed player's jail is removed in parallel without the exit animation, then the death
        /// animation and tombstone run before the slice's symbols are redrawn.
        /// </summary>
        public IEnumerator KillPlayer(int targetPlayer)
        {
            PlayerUI playerUI = GetPlayerUI(targetPlayer);
            if (playerUI.Player.IsInJail)
            {
                StartCoroutine(HideJail(targetPlayer, false));
            }
            yield return playerUI.PlayAnimation(PlayerAnimation.Death);
            yield return playerUI.Tombstone.Show();
            RefreshPlayerCardSymbols(playerUI);
        }

        public IEnumerator ShowJail(int targetPlayer)
        {
            PlayerUI playerUI = GetPlayerUI(targetPlayer);
            yield return playerUI.ShowJail();
        }

        /// <summary>
        /// Does nothing when the jail is not visible; the exit animation is optional.
        /// </summary>
        public IEnumerator HideJail(int targetPlayer, bool showJailExiting = true)
        {
            PlayerUI playerUI = GetPlayerUI(targetPlayer);
            if (playerUI.Jail.IsVisible)
            {
                yield return playerUI.Jail.Hide();
                if (showJailExiting)
                {
                    yield return playerUI.PlayAnimation(PlayerAnimation.JailExiting);
                }
            }
        }

        /// <summary>
        /// With a card, that card flies to the active slot without being awaited and its
        /// instruction is shown, falling back to the short description when Instruction is null.
        /// With only a player, that player's ISlotMachine ability supplies icon and text.
        /// </summary>
        public IEnumerator ShowSlotMachine(Card activatedCard = null, Model.Player player = null)
        {

            if (activatedCard != null)
            {
                StartCoroutine(MoveCardToActive(activatedCard));
                ui.TurnInformationText.text = activatedCard.DataCard.Instruction ?? activatedCard.DataCard.DescriptionShort;
            }
            else if (player != null)
            {
                ISlotMachine slotMachine = player.GetAbility<ISlotMachine>();

                // The active slot slides in only when it holds no card yet.
                if (ui.ActiveCarousel.Cards.Count == 0)
                {
                    yield return ShowActiveSlot();
                }

                StartCoroutine(ui.SlotMachinePoster.Show(player));
                ui.SlotMachinePoster.ui.PlayerRoleIcon.sprite = slotMachine.SlotMachineIcon;
                ui.TurnInformationText.text = slotMachine.SlotMachineInstruction;
            }
            ui.SlotMachineCanvasGroup.gameObject.SetActive(true);
            ui.SlotMachineCanvasGroup.DOFade(1, 0.2f);
            ui.TurnInformationPanel.gameObject.SetActive(true);
            // Both bars grow to 190 high over 1 second, matching the 1-second wait at the end.
            ui.SlotMachineTop.DOSizeDelta(new Vector2(0, 190f), 1f).SetEase(Ease.OutCubic);
            ui.SlotMachineBottom.DOSizeDelta(new Vector2(0, 190f), 1f).SetEase(Ease.OutCubic);
            ui.LargeCarouselCanvasGroup.gameObject.SetActive(true);
            ui.LargeCarouselCanvasGroup.DOFade(1, 0.5f);
            ui.CardInformationPanel.gameObject.SetActive(false);

            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// Optionally sends the last active card back to its home carousel, removes the poster and
        /// empty slot, shrinks the bars and closes the large carousel without a board refresh.
        /// </summary>
        public IEnumerator HideSlotMachine(bool moveCardToPlayer)
        {
            if (moveCardToPlayer)
            {
                // ActiveCarousel never overwrites CarouselParent, so this returns the card to the
                // carousel it came from.
                CardUI cardUI = ui.ActiveCarousel.Cards.Last();
                StartCoroutine(MoveCardToCarousel(cardUI, cardUI.CarouselParent));
            }

            if (ui.SlotMachinePoster.gameObject.activeSelf)
            {
                yield return ui.SlotMachinePoster.Hide();
                if (ui.ActiveCarousel.Cards.Count == 0)
                {
                    HideActiveSlot();
                }
            }

            ui.SlotMachineCanvasGroup.DOFade(0, 0.2f).OnComplete(() => ui.SlotMachineCanvasGroup.gameObject.SetActive(false));

            ui.SlotMachineTop.DOSizeDelta(Vector2.zero, 1f).SetEase(Ease.InCubic);
            ui.SlotMachineBottom.DOSizeDelta(Vector2.zero, 1f).SetEase(Ease.InCubic);

            yield return HideLargeCarousel(null, null, false, false);
        }

        /// <summary>
        /// Reveals a drawn card: it arrives face down in the large carousel, flips after 0.5
        /// seconds, pulses its value, then plays a success punch or failure shake before moving to
        /// the discard pile.
        /// </summary>
        public IEnumerator ShowCardSlotMachine(Card cardToShow, bool isSuccess)
        {
            cardToShow.ShowBack = true;
            CardUI cardUI = GetPlayerCardUI(cardToShow);
            cardUI.ChangeStatus(CardUIStatus.Focused);

            yield return MoveCardToCarousel(cardUI, ui.LargeCarousel);

            yield return new WaitForSeconds(0.5f);
            yield return cardUI.Turn();

            // Two yoyo loops grow the value to double size and back, 0.3 seconds each.
            yield return cardUI.ui.ValuePoint.DOScale(2f, 0.3f).SetLoops(2, LoopType.Yoyo).WaitForCompletion();
            yield return new WaitForSeconds(0.3f);

            if (isSuccess)
            {
                SoundManager.Instance.PlaySlotMachineSuccess();
                yield return cardUI.transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 6, 0.3f).WaitForCompletion();
            }
            else
            {
                SoundManager.Instance.PlaySlotMachineFailure();
                yield return cardUI.transform.DOPunchRotation(new Vector3(0f, 0f, 10f), 1f, 6, 0.3f).WaitForCompletion();
            }

            yield return MoveCardToDiscard(cardToShow, false);
        }

        /// <summary>
        /// First half of a shot: equips and animates the shooter's current weapon, then flies the
        /// bullet from the weapon's BulletStartPosition child to the table center in 0.3 seconds.
        /// The trail pauses there until EndShoot resumes it.
        /// </summary>
        public IEnumerator BeginShoot(int mainPlayer)
        {
            PlayerUI sourceUI = GetPlayerUI(mainPlayer);
            // The weapon comes from the IsWeapon behaviour of the player's weapon card, and
            // WeaponsCache must hold a Transform for it.
            DataWeapon currentWeapon = sourceUI.Player.DataCardWeapon.GetBehaviourOfType<IsWeapon>().DataWeapon;
            sourceUI.EquipWeapon(ui.WeaponsCache[currentWeapon]);
            yield return sourceUI.PlayAnimation(PlayerAnimation.Shoot);
            SoundManager.Instance.Play(currentWeapon.Sound);
            ui.BulletMeshRender.enabled = true;
            ui.BulletMeshRender.transform.position = ui.WeaponsCache[currentWeapon].Find("BulletStartPosition").position;
            Vector3 centerTablePosition = ui.CenterTable.position;
            ui.BulletMeshRender.transform.LookAt(centerTablePosition, Vector3.up);

            ui.BulletParticleSystems.ForEach(ps => ps.Play(true));

            yield return ui.BulletMeshRender.transform.DOMove(centerTablePosition, 0.3f).WaitForCompletion();

            ui.BulletParticleSystems.ForEach(ps => ps.Pause(true));
        }

        public IEnumerator EndShoot(int targetPlayer, bool targetPlayerAvoidBullet)
        {
            // Bullet
            Vector3 destination = GetPlayerUI(targetPlayer).BulletAnchor.position;
            // Second half of a shot: the bullet turns from the table center toward the target's
            // BulletAnchor.
            ui.BulletMeshRender.transform.LookAt(destination, Vector3.up);

            ui.BulletParticleSystems.ForEach(ps => ps.Play(true));

            Tweener tweenerBullet = null;
            float time = 0.3f;
            if (targetPlayerAvoidBullet)
            {
                // A dodged shot follows three points that are multiples of the target's world
                // position. Example: a target at (3, 0, 6) gives (1, 0, 2), (4.5, 0, 9) and (9, 0,
                // 18), over 0.9 seconds.
                tweenerBullet = ui.BulletMeshRender.transform
                    .DOPath(new Vector3[3] { destination / 3f, destination * 1.5f, destination * 3f },
                        time * 3f, PathType.Linear, PathMode.Full3D, 10)
                    .OnWaypointChange(index =>
                    {
                        // Passing waypoint 1 slows the bullet to a 0.2 time scale within 0.1
                        // seconds; any other waypoint brings it back to full speed.
                        if (index == 1)
                        {
                            DOTween.To(() => tweenerBullet.timeScale, x => tweenerBullet.timeScale = x, 0.2f, 0.1f);
                        }
                        else
                        {
                            DOTween.To(() => tweenerBullet.timeScale, x => tweenerBullet.timeScale = x, 1f, 0.1f);
                        }
                    });
            }
            else
            {
                tweenerBullet = ui.BulletMeshRender.transform.DOMove(destination, time);
            }

            // The bullet is hidden and its particles stopped only when its tween completes.
            tweenerBullet.
                OnComplete(() => {
                    ui.BulletMeshRender.enabled = false;
                    ui.BulletParticleSystems.ForEach(ps => ps.Stop(true));
                });

            // Returns after 0.1 seconds, so callers continue while the bullet is still flying.
            yield return new WaitForSeconds(0.1f);
        }

        public IEnumerator EquipWeapon(int targetPlayerId, DataWeapon dataWeapon)
        {
            Transform weapon = ui.WeaponsCache[dataWeapon];
            PlayerUI playerUI = GetPlayerUI(targetPlayerId);
            playerUI.EquipWeapon(weapon);

            yield return playerUI.PlayAnimation(PlayerAnimation.EquipWeapon);
        }

        public IEnumerator PlayAnimation(int targetPlayerId, PlayerAnimation playerAnimation)
        {
            PlayerUI playerUI = GetPlayerUI(targetPlayerId);
            yield return playerUI.PlayAnimation(playerAnimation);
        }

        /// <summary>
        /// Plays only when the dynamite item is inactive. It starts one unit higher, pops in from
        /// zero scale, drops, squashes to (1.5, 0.3, 1.5), stretches to (0.6, 1.6, 0.6) and settles
        /// at 1.
        /// </summary>
        IEnumerator ShowDynamite(PlayerUI playerUI)
        {
            CardItemUI cardItemUI = playerUI.CardItems[SymboleCard.Dynamite];

            if (!cardItemUI.gameObject.activeSelf)
            {
                cardItemUI.gameObject.SetActive(true);
                var transform = cardItemUI.ui.Item;

                SoundManager.Instance.PlayDynamiteFuse();

                Sequence s = DOTween.Sequence();
                transform.Translate(0, 1, 0, Space.Self);
                s.Append(transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
                s.Append(transform.DOLocalMoveY(0, 0.25f).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    // Particle system 0 starts on landing and system 1 after the whole sequence;
                    // DynamiteExplosion also uses index 2, so the item needs three systems.
                    cardItemUI.ui.ParticleSystems[0].gameObject.SetActive(true);
                }));
                s.Append(transform.DOScale(new Vector3(1.5f, 0.3f, 1.5f), 0.1f));
                s.Append(transform.DOScale(new Vector3(0.6f, 1.6f, 0.6f), 0.2f));
                s.Append(transform.DOScale(1, 0.3f));

                yield return s.Play().WaitForCompletion();

                cardItemUI.ui.ParticleSystems[1].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Acts only on the current player's dynamite: stops particle system 1, starts system 2,
        /// shrinks the item and hides it after 1 second.
        /// </summary>
        public IEnumerator DynamiteExplosion()
        {
            CardItemUI cardItemUI = CurrentPlayerUI.CardItems[SymboleCard.Dynamite];
            if (cardItemUI.gameObject.activeSelf)
            {
                SoundManager.Instance.PlayDynamiteExplosion();
                cardItemUI.ui.ParticleSystems[1].Stop();
                cardItemUI.ui.ParticleSystems[2].gameObject.SetActive(true);
                cardItemUI.ui.Item.DOScale(0f, 0.2f);

                yield return new WaitForSeconds(1f);

                cardItemUI.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Quiet removal: stops particle system 1 and shrinks the item over 0.2 seconds before
        /// deactivating it.
        /// </summary>
        IEnumerator HideDynamite(PlayerUI playerUI)
        {
            CardItemUI cardItemUI = playerUI.CardItems[SymboleCard.Dynamite];

            if (cardItemUI.gameObject.activeSelf)
            {
                var transform = cardItemUI.ui.Item;
                cardItemUI.ui.ParticleSystems[1].Stop();
                yield return transform.DOScale(0f, 0.2f).WaitForCompletion();
                cardItemUI.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Turns the card face up, focuses it where it lies and waits 0.5 seconds; the target index
        /// is not read.
        /// </summary>
        public IEnumerator ShowAIPlayingCard(Card card, int targetPlayerIndex)
        {
            card.ShowBack = false;
            CardUI cardUI = GetPlayerCardUI(card);
            cardUI.ChangeStatus(CardUIStatus.Focused);
            cardUI.CarouselShown.RefreshAnimated();
            yield return new WaitForSeconds(0.5f);
        }

        public IEnumerator ShowAbility(int targetPlayer)
        {
            PlayerUI playerUI = GetPlayerUI(targetPlayer);
            yield return playerUI.ShowAbility();
        }

        public PlayerUI GetPlayerUI(int targetPlayerId)
        {
            // Matches on player Index and returns null when no slice has that player.
            return ui.PlayersUI.Find(pui => pui.Player.Index == targetPlayerId);
        }

        /// <summary>
        /// Get the CardUI of card parameter. Search in the owner's cards in hand and reserve,
        /// then in CenterCarousel, ActiveCarousel, LargeCarousel and DiscardCarousel.
        /// </summary>
        /// <param name="card">Card.</param>
        public CardUI GetPlayerCardUI(Card card)
        {
            // Player cards
            PlayerUI playerUI = GetPlayerUI(card.PlayerIndex);
            CardUI cardUI = null;
            if (playerUI != null)
            {
                cardUI = playerUI.CarouselInHand.Cards.Find(c => c.Card.Id == card.Id);
                if (cardUI == null)
                {
                    cardUI = playerUI.CarouselInReserve.Cards.Find(c => c.Card.Id == card.Id);
                }
            }

            if (cardUI == null)
            {
                // Center card
                cardUI = ui.CenterCarousel.Cards.Find(c => c.Card.Id == card.Id);
            }

            if (cardUI == null)
            {
                // Active card
                cardUI = ui.ActiveCarousel.Cards.Find(c => c.Card.Id == card.Id);
            }

            if (cardUI == null)
            {
                // Large card
                cardUI = ui.LargeCarousel.Cards.Find(c => c.Card.Id == card.Id);
            }

            if (cardUI == null)
            {
                // Discard card
                cardUI = ui.DiscardCarousel.Cards.Find(c => c.Card.Id == card.Id);
            }

            // When no carousel holds the card, a pooled CardUI is created and placed in the
            // carousel for its zone: a shared zone from ui.Carousels, or the owner's hand or
            // reserve.
            if (cardUI == null)
            {
                cardUI = GetInactiveCardUI();
                cardUI.Init(card);

                Carousel destinationCarousel = null;
                if (ui.Carousels.ContainsKey(card.Zone))
                {
                    destinationCarousel = ui.Carousels[card.Zone];
                }
                else if (card.Zone == CardZone.HAND)
                {
                    destinationCarousel = playerUI.CarouselInHand;
                }
                else if (card.Zone == CardZone.RESERVE)
                {
                    destinationCarousel = playerUI.CarouselInReserve;
                }
                StoreCardToCarousel(cardUI, destinationCarousel);
                destinationCarousel.RefreshImmediate();
            }

            return cardUI;
        }

        /// <summary>
        /// Reuses the first cached card that is inactive in the hierarchy, or instantiates the
        /// prefab when none is free.
        /// </summary>
        private CardUI GetInactiveCardUI()
        {
            CardUI inactiveCard = ui.CardsCache.Find(c => c.gameObject != null && !c.gameObject.activeInHierarchy);
            if (inactiveCard == null)
            {
                inactiveCard = Instantiate(ui.CardUIPrefab);
            }

            // Toggling active and collider state runs the Unity disable and enable callbacks
            // again. Resetting the sprite mask and point alpha clears what an earlier use, such as
            // RefreshDiscard, may have left.
            inactiveCard.gameObject.SetActive(false);
            inactiveCard.gameObject.SetActive(true);
            inactiveCard.ui.Collider.enabled = false;
            inactiveCard.ui.Collider.enabled = true;
            inactiveCard.ui.SpriteMask.enabled = false;
            inactiveCard.ui.CardPoint.alpha = 1;
            return inactiveCard;
        }

        /// <summary>
        /// Leaving is handled entirely by the gameplay logic.
        /// </summary>
        public void ExitGame()
        {
            GameplayManager.GameplayLogic.LeaveGame();
        }

        #region IAnalyticsView

        /// <summary>
        /// Name reported to AnalyticsManager by SendAnalyticsScreenDisplay.
        /// </summary>
        public string ViewName { get; } = "GameView";
        public bool IsView { get; set; } = true;

        public void SendAnalyticsScreenDisplay()
        {
            AnalyticsManager.Instance.ScreenDisplay(this);
        }

        #endregion

        /// <summary>
        /// Removes the handlers attached in Init and disposes the gameplay logic. The event
        /// handlers are detached first, so the disposed online logic no longer calls into this
        /// view.
        /// </summary>
        public void OnDestroy()
        {
            var distantGameplayLogic = (GameplayManager.GameplayLogic as BangDistantGameplayLogic);
            if (distantGameplayLogic != null)
            {
                distantGameplayLogic.RefreshGameStatusEvent -= DistantGameplayLogic_RefreshGameStatusEvent;
                distantGameplayLogic.PlayerPresenceUpdatedEvent -= DistantGameplayLogic_PlayerPresenceUpdatedEvent;
            }

            GameplayManager.GameplayLogic.Dispose();
            ui.LargeCarousel.CardInFrontEvent -= LargeCarousel_CardInFrontEvent;
        }

        /// <summary>
        /// Serialized holder for the scene objects of the game screen; every field is assigned in
        /// the inspector.
        /// </summary>
        [Serializable]
        public class UI
        {
            #region Carousels

            [Title("Carousels")]
            public Carousel LargeCarousel;
            public Carousel MiniCarousel;
            public Carousel MiniCarouselOnTable;
            public Carousel DiscardCarousel;
            public Carousel PickCarousel;
            public Carousel CenterCarousel;
            public Carousel ActiveCarousel;
            /// <summary>
            /// Maps shared zones to their carousels; MoveCard and GetPlayerCardUI check it before
            /// falling back to per-player hand and reserve carousels.
            /// </summary>
            public Dictionary<CardZone, Carousel> Carousels;

            #endregion

            #region Card related

            [Title("Large Carousel related")]
            public PhysicsRaycaster PhysicsRaycaster;

            #endregion

            #region Cache
            /// <summary>
            /// CardsCache holds pooled, inactive CardUIs parented under CardsCacheParent;
            /// StoreCardToCarousel adds to it and removes from it.
            /// </summary>
            [Title("Cache")]
            public Transform CardsCacheParent;
            public List<CardUI> CardsCache;
            public CardUI CardUIPrefab;
            #endregion

            #region Weapons
            /// <summary>
            /// One Transform per weapon, equipped on a slice by BeginShoot and EquipWeapon.
            /// </summary>
            [Title("Weapons")]
            public Dictionary<DataWeapon, Transform> WeaponsCache;
            #endregion

            #region Bullet
            [Title("Bullet")]
            public MeshRenderer BulletMeshRender;
            public List<ParticleSystem> BulletParticleSystems;
            #endregion

            #region Board
            /// <summary>
            /// PlayersUI entry i shows the player with Index i + 1, so the board loops index it by
            /// Index - 1.
            /// </summary>
            [Title("Board")]
            public List<PlayerUI> PlayersUI;
            public Transform Board;
            public Transform CenterTable;
            public Transform AnchorCard;
            public CanvasGroup SemiTransparentBackgroundCanvasGroup;
            #endregion

            #region Cards panel
            [Title("Card Panel")]
            public Transform TurnInformationPanel;
            public Transform CardInformationPanel;
            public TextMeshProUGUI NoCardInReserveText;
            public TextMeshProUGUI TurnInformationText;
            public TextMeshProUGUI CardInformationText;
            public Image CardInformationIcon;
            public ButtonExtended ApplyActionButton;
            public TextMeshProUGUI ApplyActionButtonText;
            public ButtonExtended CancelActionButton;
            public ButtonExtended CloseLargeCarouselButton;
            public CanvasGroup LargeCarouselCanvasGroup;
            public Transform BackBanner;

            #endregion

            #region Player infos
            [Title("Player infos")]
            public ButtonExtended EndTurnButton;
            public ButtonExtended SpecialActionButton;
            public CanvasGroup PlayerInfosCanvasGroup;
            public ButtonExtended PlayerInfosButton;
            #endregion

            #region Local Card Item UI
            /// <summary>
            /// Symbols of the local player shown in screen space, refreshed beside the slice's own
            /// symbols.
            /// </summary>
            [Title("Local Card Item UI")]
            public Dictionary<SymboleCard, LocalCardItemUI> LocalCardItemsUI;
            public CanvasGroup LocalCardItemsCanvasGroup;
            #endregion

            #region Player tabs panel
            /// <summary>
            /// PlayerTabsUI follows the same order as the player list, one tab per player.
            /// </summary>
            [Title("Player tabs panel")]
            public Panel PlayerTabsPanel;
            public List<PlayerTabUI> PlayerTabsUI;
            public TextMeshProUGUI PlayerTabSelectedPlayerName;
            public TextMeshProUGUI PlayerTabSelectedPlayerAbilityText;
            public LocalizationParamsManager PlayerTabsPlayerNameLocParameters;
            #endregion

            #region Popup message

            [Title("Message popup")]
            public TurnPopup MessagePopup;

            #endregion

            #region Slot Machine
            /// <summary>
            /// The slot-machine poster reuses the game-over poster component.
            /// </summary>
            [Title("Slot Machine")]
            public CanvasGroup SlotMachineCanvasGroup;
            public RectTransform SlotMachineTop;
            public RectTransform SlotMachineBottom;
            public GameOverPlayerPosterUI SlotMachinePoster;
            #endregion

            #region Player HUD
            /// <summary>
            /// One HUD per seat, in the same order as PlayersUI.
            /// </summary>
            [Title("Players HUD")]
            public List<PlayerHUD> PlayersHUD;
            public CanvasGroup PlayerHUDCanvasGroup;
            public RectTransform CardHolderHand;
            #endregion

            #region Active and Discard
            [Title("Active and Discard Slots")]
            public ActiveDiscardUI ActiveDiscardUI;
            public Image ActiveSlot;

            #endregion

            #region Game Over
            [Title("Game Over")]
            public Panel GameOverPanel;
            public List<GameOverPlayerPosterUI> GameOverPlayerPosters;
            public CanvasGroup WinnersCanvasGroup;
            public TextMeshProUGUI WinnersText;
            public ButtonExtended GameOverExitButton;
            #endregion
        }
    }
}
