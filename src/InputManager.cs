/*
 * Turns mouse or single-finger touch input into card interactions once per frame in LateUpdate.
 * These include swiping a card up out of a carousel to select it, steering the selected card over
 * targets, releasing to play it, swiping through the large carousel, and clicking to open
 * carousels or toggle highlights. CardsPointerEntering, CardsPointerExiting and CardPointerClicked
 * are read as the current frame's pointer events and replaced with empty values at the end of
 * every processed frame. CurrentCard persists across frames, and its CardUIStatus (Normal,
 * Focused, Selected) decides which branch applies. Each frame ends in RefreshDynamicFramerate,
 * which sets the target frame rate from whether anything is animating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Persistence;
using Assets.Code.Model.UI;
using Assets.Code.View;
using Assets.Code.View.Game.UI;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

public class InputManager : SerializedMonoBehaviour
{
    [ShowInInspector]
    public string CardStatus { get { return CurrentCard != null ? CurrentCard.Status.ToString() : ""; } }

    public List<CardUI> CardsPointerEntering = new List<CardUI>();
    public List<CardUI> CardsPointerExiting = new List<CardUI>();
    /// <summary>
    /// Scale the selected card tweens to while it hovers over anything other than a mini carousel
    /// card.
    /// </summary>
    public float SelectedCardScale = 0.5f;

    private Vector2 _touchDownPosition = Vector2.zero;
    [Sirenix.OdinInspector.ShowInInspectorAttribute]
    private bool _canDragCard = true;
    public CardUI CardPointerClicked = null;
    public CardUI CurrentCard = null;
    public static InputManager Instance;

    public float DebugDistance = 0.7f;
    /// <summary>
    /// Large carousel index at the moment of the press; horizontal swipes are measured as an offset
    /// from it.
    /// </summary>
    private int _cardIndexOnPress = 0;
    [Sirenix.OdinInspector.ShowInInspectorAttribute]
    private float _lastTimePointerDown = 0;

    public Carousel LargeCarousel;

    /// <summary>
    /// Registers the singleton. Touch input is routed through the mouse button API, and multi-touch
    /// is turned off so only one finger drives the mouse state.
    /// </summary>
    private void OnEnable()
    {
        Instance = this;
        Input.simulateMouseWithTouches = true;
        Input.multiTouchEnabled = false;
    }

    public void LateUpdate()
    {
        bool buttonPressed = Input.GetMouseButton(0);
        bool buttonPressedDown = Input.GetMouseButtonDown(0);
        bool buttonPressedUp = Input.GetMouseButtonUp(0);
        // The large carousel counts as shown whenever it holds any card, whatever its Visibility
        // value.
        bool isLargeCarouselShown = LargeCarousel.Cards.Count > 0;

        bool isClickOnCard = false;
        // Cards can only be picked up or swiped into selection during the main turn or the
        // reaction turn.
        bool canPlayerPlayingCard = GameplayManager.GameplayLogic.IsState(RentaBex.Bang.Logic.Gameplay.BangStates.MainTurn, RentaBex.Bang.Logic.Gameplay.BangStates.ReactionTurn);

        bool returnEvent = Input.GetKeyUp(KeyCode.Escape);

        // Editor and debug-build shortcuts. Left Ctrl slows time to 0.1, Left Shift to 0.01 and
        // Left Alt speeds it to 10×; otherwise time runs at 1. Q forfeits a distant game and
        // returns to the lobby, and D and R simulate a server disconnect and reconnect.
        if (Application.isEditor || Debug.isDebugBuild)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                Time.timeScale = 0.1f;
            }
            else if (Input.GetKey(KeyCode.LeftShift))
            {
                Time.timeScale = 0.01f;
            }
            else if (Input.GetKey(KeyCode.LeftAlt))
            {
                Time.timeScale = 10f;
            }
            else
            {
                Time.timeScale = 1;
            }

            if (Input.GetKeyUp(KeyCode.Q) && GameplayManager.GameplayLogic is RentaBex.Bang.Logic.Gameplay.BangDistantGameplayLogic)
            {
                ((RentaBex.Bang.Logic.Gameplay.BangDistantGameplayLogic)GameplayManager.GameplayLogic).Forfeit();
                GameplayManager.GameplayLogic.ShowLobbyView();
            }

            if (Input.GetKeyUp(KeyCode.D))
            {
                AuthenticationView.Instance._authenticationLogic_DisconnectedFromServerEvent(false);
            }
            if (Input.GetKeyUp(KeyCode.R))
            {
                AuthenticationView.Instance._authenticationLogic_ReconnectedToServerEvent();
            }
        }

        // Escape closes the player tab panel only when the large carousel is visible, its
        // selection is optional, and the game is not in the tutorial.
        if (returnEvent && LargeCarousel.Visibility == Visibility.Visible && !LargeCarousel.IsSelectionMandatory
            && !PersistenceManager.Persistence.IsTutorial())
        {
            GameViewManager.GameView.ClosePlayerTabPanel();
        }

        // Because && binds tighter than ||, the method exits early when there is no press or
        // release edge, no pointer events, no current card and no held press over the large
        // carousel. It also exits whenever there is no local player. In both cases the frame rate
        // is still refreshed.
        if (!buttonPressedUp && !buttonPressedDown && CardsPointerEntering.Count <= 0 && CardsPointerExiting.Count <= 0 && !CurrentCard && !(buttonPressed && isLargeCarouselShown)
            || GameplayManager.GameplayLogic.LocalPlayer == null)
        {
            RefreshDynamicFramerate();
            return;
        }

        // Dragging starts out allowed; every veto below can only turn it off for this frame.
        _canDragCard = true;

        if (buttonPressedUp && GameplayManager.GameplayLogic.LocalPlayer.IsCurrentPlayer)
        {
            // Example: a press at 10.00 s and a release at 10.15 s gives 0.15 < 0.2, so it is a
            // click. The first card the pointer left then becomes CurrentCard.
            isClickOnCard = Time.time - _lastTimePointerDown < 0.2f;
            if (isClickOnCard && CardsPointerExiting.Count > 0)
            {
                CurrentCard = CardsPointerExiting[0];
            }
        }

        Carousel currentCarousel = CurrentCard ? CurrentCard.CarouselShown : null;
        Carousel currentCarouselParent = CurrentCard ? CurrentCard.CarouselParent : null;

        // The index comes from the card's own carousel and is computed before currentCarousel may
        // be swapped for the large carousel. It is -1 when there is no current card.
        int cardIndex = currentCarousel ? currentCarousel.Cards.IndexOf(CurrentCard) : -1;

        if (isLargeCarouselShown)
        {
            // While the large carousel holds cards, it replaces the card's own carousel for swipes
            // and release handling.
            currentCarousel = LargeCarousel;
        }
        
        if (buttonPressedDown)
        {
            _lastTimePointerDown = Time.time;
        }

        // Stores the press point and the current index, which serve as the origin for the
        // horizontal swipe calculation.
        if (buttonPressedDown && isLargeCarouselShown)
        {
            _touchDownPosition = (Vector2)Input.mousePosition;
            _cardIndexOnPress = LargeCarousel.CurrentCardIndex;
        }

        if (isLargeCarouselShown && LargeCarousel.Cards.Count > 0)
        {
            // The player cannot drag from the large carousel when it shows another player's cards
            // or when it is in a selection mode.
            if (LargeCarousel.Cards.First().Card.PlayerIndex != GameplayManager.GameplayLogic.CurrentPlayer.Index || LargeCarousel.SelectionMode != SelectionMode.None)
            {
                _canDragCard = false;
            }
        }

        // A zero PointerEnterPosition is treated as unset. The swipe-up distance is measured from
        // that point, so dragging is refused.
        if (CurrentCard && CurrentCard.PointerEnterPosition.Equals(Vector3.zero))
        {
            _canDragCard = false;
        }

        // Only the local player, while they are the current player, may drag cards.
        if (!GameplayManager.GameplayLogic.LocalPlayer.IsCurrentPlayer)
        {
            _canDragCard = false;
        }

        bool carouselIsAnimating = false;
        if (currentCarousel)
        {
            carouselIsAnimating = currentCarousel.IsAnimating;
        }

        // case : a card already focused but pointer over another mini carousel

        if (CurrentCard?.Status == CardUIStatus.Focused && currentCarousel && currentCarousel.IsMiniCarousel && currentCarousel.Visibility == Visibility.Visible)
        {
            if (CardsPointerEntering.Contains(CurrentCard) || CardsPointerExiting.Contains(CurrentCard))
            {
                CurrentCard.CarouselShown.RefreshAnimated(false);
            }
        }

        // case : pointer pass from mini carousel to large carousel

        var carouselUnfocus = CardsPointerExiting.FirstOrDefault()?.CarouselShown;
        // The pointer left a visible mini carousel without entering another of its cards. If the
        // button is held and dragging and playing are allowed, the exited card is picked up
        // straight into Selected, but only when it is available. In every other case the carousel
        // collapses back.
        if (carouselUnfocus != null && carouselUnfocus.IsMiniCarousel && !CardsPointerEntering.Exists(c => c.CarouselShown == carouselUnfocus) && carouselUnfocus.Visibility == Visibility.Visible)
        {
            if (CurrentCard == null || CurrentCard.IsStatus(CardUIStatus.Normal, CardUIStatus.Focused))
            {
                if (buttonPressed && _canDragCard && canPlayerPlayingCard)
                {
                    CurrentCard = CardsPointerExiting.First();
                    if (CurrentCard.Card.IsAvailable)
                    {
                        CurrentCard.ChangeStatus(CardUIStatus.Selected);
                        ForcePointerDetectionOverPlayerSlices();
                        StartCoroutine(TutorialManager.Instance.GameEventTriggered(GameEvents.CardSelected));
                    }
                    else
                    {
                        CurrentCard = null;
                        carouselUnfocus.RefreshAnimated(false);
                    }
                }
                else
                {
                    carouselUnfocus.RefreshAnimated(false);
                }
            }
        }

        bool isDraggingInLargeCarousel = false;

        // case : pointer pass from large carousel to other card
        if (isLargeCarouselShown && (buttonPressed || buttonPressedUp))
        {
            // select next card focused
            var indexOffset = (int)((_touchDownPosition - (Vector2)Input.mousePosition).x / (LargeCarousel.SwipeSideDistanceScreenPercent * Screen.height));
            isDraggingInLargeCarousel = indexOffset != 0;
            indexOffset = Mathf.Clamp(indexOffset + _cardIndexOnPress, 0, LargeCarousel.Cards.Count - 1);

            // Refocuses and re-lays out the carousel only when the swipe points at a card other
            // than the one already current.
            if (indexOffset != LargeCarousel.CurrentCardIndex)
            {
                LargeCarousel.Cards[indexOffset].ChangeStatus(CardUIStatus.Focused);
                LargeCarousel.RefreshAnimated(false);
            }
        }


        // case : swipe up a card to select it
        if (CurrentCard != null
            && CurrentCard.Status == CardUIStatus.Focused
            && CurrentCard.Card.IsAvailable
            && CurrentCard.IsPointerOver
            && buttonPressed
            && _canDragCard
            && canPlayerPlayingCard)
        {
            // The swipe runs from the pointer-enter position to the pointer. The more its
            // direction leans from the card's up axis, the less of its length counts. Example:
            // angleMax 45 and an angle of 15 give a ratio of 0.333, so a 300 px swipe gives
            // offsetY = (int)(300 × 0.667) = 200.
            var swipe = (Vector2)(CurrentCard.PointerEnterPosition - Input.mousePosition);
            var swipeDistanceMaxInPixel = currentCarousel.SwipeUpDistanceScreenPercent * Screen.height;
            float offsetY = 0;
            float angle = Vector2.SignedAngle(CurrentCard.transform.up, -swipe);
            float angleMax = currentCarousel.MaxAngleSwipe;

            // The first and last cards get their own angle limit when the swipe leans outward,
            // toward the edge of the fan.
            if (cardIndex == 0 && angle > 0)
            {
                angleMax = currentCarousel.MaxAngleSwipeFirstCard;
            }
            else if (cardIndex == currentCarousel.Cards.Count - 1 && angle < 0)
            {
                angleMax = currentCarousel.MaxAngleSwipeLastCard;
            }

            var ratio = Mathf.Clamp01(Mathf.Abs(angle) / angleMax);
            offsetY = (int)(swipe.magnitude * (1 - ratio));

            // Below the threshold, the card slides along its up axis in proportion to the swipe,
            // but not while the carousel animates or the card resizes. Past the threshold, the
            // card becomes Selected, a sound plays, the tab panel closes, player hover is
            // refreshed, and the tutorial is notified.
            if (offsetY < swipeDistanceMaxInPixel)
            {
                if (!currentCarousel.IsAnimating && !CurrentCard.IsResizing)
                {
                    // The offset is expressed as a fraction of screen height, so the slide is
                    // independent of resolution.
                    var distanceRatio = offsetY / Screen.height;

                    CurrentCard.transform.position = CurrentCard.InitialPosition +
                                                 CurrentCard.transform.up * distanceRatio * currentCarousel.RatioSwipeUpCurrentCard;
                }
            }
            else
            {

                CurrentCard.ChangeStatus(CardUIStatus.Selected);
                
                SoundManager.Instance.PlayShoveCard();
                GameViewManager.GameView.ClosePlayerTabPanel();
                ForcePointerDetectionOverPlayerSlices();
                StartCoroutine(TutorialManager.Instance.GameEventTriggered(GameEvents.CardSelected));
            }
        }

        // case : clock release when animation of card is under the sizeMax
        if (buttonPressedUp && GameplayManager.GameplayLogic.LocalPlayer.IsCurrentPlayer)
        {
            // Releasing while a card is Selected plays it through the game view.
            if (CurrentCard != null && CurrentCard.Status == CardUIStatus.Selected)
            {
                GameViewManager.GameView.PutCard();
            }
            else if (CurrentCard != null)
            {
                // A quick click on a card in a mini carousel, when the carousel is not animating
                // and the local player is the main player, opens a view. A hand card opens the
                // large carousel at that card. A table card opens that player's tabs panel at the
                // card.
                if (isClickOnCard && currentCarousel.IsMiniCarousel && !carouselIsAnimating && GameplayManager.GameplayLogic.LocalPlayer.IsMainPlayer)
                {
                    if (currentCarousel.CardZone == CardZone.Hand)
                    {
                        GameViewManager.GameView.ToggleCardCarousel(currentCarousel, LargeCarousel, CurrentCard.Card.Index);
                    }
                    else if (currentCarousel.CardZone == CardZone.Table)
                    {
                        GameViewManager.GameView.ShowPlayerTabsPanel(CurrentCard.Card.PlayerIndex, CurrentCard.Card.Index);
                    }                   
                }
                else if (!isDraggingInLargeCarousel)
                {
                    // In a selection mode, clicking the card that is already shown at the front
                    // toggles its highlight and informs the carousel. Otherwise, a clicked card is
                    // refocused at the index it had in its own carousel.
                    if (currentCarousel.SelectionMode != SelectionMode.None && currentCarousel.CurrentCardIndexShown == currentCarousel.Cards.IndexOf(CurrentCard) && CurrentCard == CardPointerClicked)
                    {
                        if (CurrentCard.IsHighlighted)
                        {
                            CurrentCard.UnHighlight();
                        }
                        else
                        {
                            CurrentCard.Highlight();
                        }
                        currentCarousel.ChangeCardHiglighting(CurrentCard);
                    }
                    else if (CardPointerClicked != null)
                    {
                        currentCarousel.Cards[cardIndex].ChangeStatus(CardUIStatus.Focused);
                        currentCarousel.RefreshAnimated(false);
                    }
                }
            }
        }

        // case : player put is card when selected

        if (CurrentCard != null && CurrentCard.Status == CardUIStatus.Selected && GameplayManager.GameplayLogic.LocalPlayer.IsCurrentPlayer)
        {
            //Follow pointer position and show in a nicer way the card target
            RaycastHit hit = new RaycastHit();

           Touch touch = GetFirstTouch();
            
            if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, 1000))
            {
                // Over a card in either mini carousel, the selected card shrinks to the parent
                // carousel's scale and snaps to the hit point. Over its own parent carousel it
                // also turns to its slot angle.
                if (((GameView)GameViewManager.GameView).ui.MiniCarousel.Cards.Exists(c => c.transform == hit.transform) ||
                    ((GameView)GameViewManager.GameView).ui.MiniCarouselOnTable.Cards.Exists(c => c.transform == hit.transform))
                {
                    CurrentCard.transform.DOScale(currentCarouselParent.ScaleCurrentCard, 0.1f);
                    CurrentCard.transform.DOMove(hit.point, 0.05f);
                    if (currentCarouselParent.Cards.Exists(c => c.transform == hit.transform))
                    {
                        CurrentCard.transform.DOLocalRotate(new Vector3(0, currentCarouselParent.GetCardAngle(CurrentCard), 0), 0.1f);
                    }
                }
                else
                {
                    float maxAngleX = 30f;
                    float maxAngleZ = 30f;

                    var xDiff = CurrentCard.transform.position.x - hit.point.x;
                    var zDiff = CurrentCard.transform.position.z - hit.point.z;

                    // The tilt grows with the distance between the card and the hit point.
                    // Example: xDiff = 1.5 gives LerpAngle(0, 30, 0.5) = 15°. LerpAngle clamps t,
                    // so the tilt stops at 30° from 3 units on.
                    maxAngleX = Mathf.LerpAngle(0, maxAngleX * Mathf.Sign(xDiff), Mathf.Abs(xDiff)/3);
                    maxAngleZ = Mathf.LerpAngle(0, maxAngleZ * Mathf.Sign(zDiff), Mathf.Abs(zDiff)/3);
                    CurrentCard.transform.DOScale(SelectedCardScale, 0.1f);
                    // The card is lifted 1 unit up and 1 unit back from the hit point and pitched
                    // 40° plus the Z tilt.
                    CurrentCard.transform.DOMove(hit.point + new Vector3(0f, 1f, -1f), 0.075f);
                    CurrentCard.transform.DORotate(new Vector3(maxAngleZ + 40f, 0f, -maxAngleX), 0.1f);

                }
            }
        }

        // Fresh lists are created so each pointer event is handled in exactly one processed frame.
        CardsPointerEntering = new List<CardUI>();
        CardsPointerExiting = new List<CardUI>();
        CardPointerClicked = null;


        RefreshDynamicFramerate();
    }

    /// <summary>
    /// Sets 60 fps while any player's hand or reserve carousel, any registered carousel or the
    /// large carousel is animating, or while the current card is Selected, Moving or Focused.
    /// Otherwise it sets 30 fps.
    /// </summary>
    private void RefreshDynamicFramerate()
    {
        var gameView = (GameView)GameViewManager.GameView;

        var playersAnimating = gameView.ui.PlayersUI.Exists(p => p.CarouselInHand.IsAnimating || p.CarouselInReserve.IsAnimating);

        if (!playersAnimating)
        {
            if (gameView.ui.Carousels.Values.Any(c => c.IsAnimating) || gameView.ui.LargeCarousel.IsAnimating)
                {
                playersAnimating = true;
            }
        }

        if (!playersAnimating && CurrentCard != null && CurrentCard.IsStatus(CardUIStatus.Selected, CardUIStatus.Moving, CardUIStatus.Focused))
        {
            playersAnimating = true;
        }


        if (playersAnimating)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
    }
    /// <summary>
    /// Raycasts under the pointer and, when the hit object has a PlayerUI parent, calls its
    /// OnPointerEnter with null. This lets the player hover react even though the pointer has not
    /// moved onto it.
    /// </summary>
    private void ForcePointerDetectionOverPlayerSlices()
    {
        //refresh when pointer over player collider
        RaycastHit hit = new RaycastHit();

        Touch touch = GetFirstTouch();

        if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, 1000))
        {
            PlayerUI player = hit.transform.GetComponentInParent<PlayerUI>();
            if (player != null)
            {
                player.OnPointerEnter(null);
            }
        }
    }

    /// <summary>
    /// Returns the first real touch when touch is supported and a finger is down. Otherwise it
    /// builds a touch from the mouse position, with fingerId -1 marking it as synthetic.
    /// </summary>
    public Touch GetFirstTouch()
    {
        Touch touch = new Touch();
        if (Input.touchSupported && Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
        }
        else
        {
            touch.position = Input.mousePosition;
            touch.fingerId = -1;
        }

        return touch;
    }
}
