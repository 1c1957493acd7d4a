/*
 * Draws one card's on-screen face and drives its pointer interaction. Init stores the Card and
 * calls Refresh, which paints either the back or the front from the card data; a localization
 * event repaints it when the language changes. The pointer handlers pass hover and click
 * information to InputManager.Instance. ChangeStatus moves the card between Normal, Focused,
 * Moving and Selected, and keeps InputManager.Instance.CurrentCard pointing at the single focused
 * card. RefreshSortingLayer sets draw order from the carousel the card is shown in, and DOTween
 * tweens animate highlighting, turning the card over and masking its bottom part.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.View;
using DG.Tweening;
using I2.Loc;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Assets.Code.Model.UI
{
    /// <summary>
    /// The four pointer interfaces make Unity's EventSystem call the handlers below when the
    /// pointer interacts with this object; every handler first checks CarouselShown, so it must be
    /// assigned before input arrives.
    /// </summary>
    public class CardUI : SerializedMonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        #region Public Variables

        /// <summary>
        /// Holds the renderer and collider references assigned in the inspector; Refresh and the
        /// animation methods use them without null checks.
        /// </summary>
        [System.Serializable]
        public class UI
        {
            public SpriteRenderer Sprite;
            public TextMeshPro CardName;
            public Transform ValuePoint;
            public TextMeshPro CardPoint;
            public SpriteRenderer CardValue;
            public BoxCollider Collider;
            public SpriteRenderer SelectionBorder;
            public SpriteRenderer CardNotAvailable;
            public SortingGroup SortingGroup;
            /// <summary>
            /// Slots filled in order by Refresh; it must hold at least as many entries as any card
            /// has icons, or indexing past the end throws ArgumentOutOfRangeException.
            /// </summary>
            public List<SpriteRenderer> Icons;
            public SpriteRenderer Illustration;
            public MeshRenderer Shadow;
            public SpriteMask SpriteMask;
            /// <summary>
            /// The renderers whose material switches with availability and whose mask interaction
            /// is toggled by ShowSpriteMask and HideSpriteMask.
            /// </summary>
            public List<SpriteRenderer> SpriteRenderers;
        }

        public UI ui;
        public Carousel CarouselParent;
        public Carousel CarouselShown;
        /// <summary>
        /// Set by Highlight, cleared by UnHighlight and by the Selected to Moving transition.
        /// </summary>
        public bool IsHighlighted;
        /// <summary>
        /// While true, a change to Focused keeps the stored PointerEnterPosition instead of
        /// resampling the mouse; Updated clears it.
        /// </summary>
        public bool IsResizing;
        public bool IsPointerOver;
        public CardUIStatus Status;
        public Vector3 InitialPosition;
        /// <summary>
        /// Screen-space mouse position, reset to Vector3.zero whenever the card returns to Normal.
        /// </summary>
        public Vector3 PointerEnterPosition;
        public Card Card;
        [HideInInspector] public Sequence Seq;
        #endregion

        private void Start()
        {
            // The event is static, so OnDestroy must remove this handler; otherwise it would keep
            // calling Refresh on a destroyed card.
            LocalizationManager.OnLocalizeEvent += LocalizationManager_OnLocalizeEvent;
        }

        private void OnDestroy()
        {
            LocalizationManager.OnLocalizeEvent -= LocalizationManager_OnLocalizeEvent;
        }

        private void LocalizationManager_OnLocalizeEvent()
        {
            Refresh();
        }
    
        /// <summary>
        /// Assign for real the card and refresh the UI
        /// </summary>
        /// <param name="card"></param>
        public void Init([NotNull] Card card)
        {
            // Refresh draws nothing until this is set; the NotNull attribute is only an annotation
            // and does not reject null.
            this.Card = card;
            Refresh();
        }

        /// <summary>
        /// Refresh the UI accordingly to its value
        /// </summary>
        public void Refresh()
        {
            // With no card assigned, the existing visuals are left as they are.
            if (Card != null)
            {
                // The back hides the name, illustration, icons and value, and forces the available
                // material so a face-down card never looks greyed out.
                if (Card.ShowBack)
                {
                    ui.Sprite.sprite = ResourceManager.Instance.BackCard;
                    ui.Sprite.color = Color.white;
                    ui.CardName.gameObject.SetActive(false);
                    ui.Illustration.gameObject.SetActive(false);
                    RefreshCardAvailability(true);
                    ui.Icons.ForEach(s => s.gameObject.SetActive(false));
                    ui.ValuePoint.gameObject.SetActive(false);
                }
                else
                {
                    ui.Sprite.sprite = ResourceManager.Instance.FrontCard;
                    // The indexer throws KeyNotFoundException if the card type has no colour
                    // entry. Name and colour come from BaseDataCard, while the illustration and
                    // icons come from DataCard.
                    ui.Sprite.color = ResourceManager.Instance.CardColorType[Card.BaseDataCard.TypeCard];
                    ui.CardName.gameObject.SetActive(true);
                    ui.Illustration.gameObject.SetActive(true);
                    ui.Illustration.sprite = Card.DataCard.Illustration;
                    RefreshCardAvailability();

                    // Show the name of the card, followed by the name of its replacement if any
                    ui.CardName.text = Card.BaseDataCard.Name;
                    // A replacement card's name goes on a second line under the base name.
                    if (Card.ReplacementDataCard != null)
                        ui.CardName.text += System.Environment.NewLine + Card.ReplacementDataCard.Name;

                    // Put the icons on the card, one slot per icon
                    ui.Icons.ForEach(s => s.gameObject.SetActive(false));
                    // All slots were hidden just above, so a card with fewer icons than the
                    // previous one leaves no stale icons showing.
                    for (int j = 0; j < Card.DataCard.Icons.Count; j++)
                    {
                        ui.Icons[j].sprite = Card.DataCard.Icons[j];
                        ui.Icons[j].gameObject.SetActive(true);
                    }

                    ui.ValuePoint.gameObject.SetActive(true);
                    // Face values above ten become letters. For example, Point 12 shows "Q", Point
                    // 14 shows "A", and Point 7 shows "7".
                    if (Card.Point == 11)
                        ui.CardPoint.text = "J";
                    else if (Card.Point == 12)
                        ui.CardPoint.text = "Q";
                    else if (Card.Point == 13)
                        ui.CardPoint.text = "K";
                    else if (Card.Point == 14)
                        ui.CardPoint.text = "A";
                    else
                        ui.CardPoint.text = Card.Point.ToString();

                    // If no sprite exists for this value, the previous value sprite stays in
                    // place.
                    if (ResourceManager.Instance.CardValueSprite.ContainsKey(Card.Value))
                        ui.CardValue.sprite = ResourceManager.Instance.CardValueSprite[Card.Value];
                }
            }
        }

        /// <summary>
        /// Tells if the card is available
        /// </summary>
        /// <param name="forceAvailability">To use if you want to decide of the availability for the UI</param>
        private void RefreshCardAvailability(bool? forceAvailability = null)
        {
            // A null argument uses Card.IsAvailable; the back side passes true, so it always gets
            // the available material.
            bool isAvailable = forceAvailability ?? Card.IsAvailable;
            foreach (var spriteRenderer in ui.SpriteRenderers)
            {
                // Changes the shared material reference on each renderer rather than creating a
                // per-renderer material copy.
                spriteRenderer.sharedMaterial = isAvailable ? ResourceManager.Instance.CardAvailable : ResourceManager.Instance.CardUnavailable;
            }
        }

        /// <summary>
        /// Tells if the card is this particular statute
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool IsStatus(params CardUIStatus[] status)
        {
            // True when Status equals any argument. For example, IsStatus(Focused, Selected) on a
            // Selected card returns true; called with no arguments it returns false.
            bool hasStatus = false;
            for (int i = 0; i < status.Length; i++)
            {
                if (Status == status[i])
                    hasStatus = true;
            }

            return hasStatus;
        }

        #region EventSystem
        /// <summary>
        /// Mouse is entering the card
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Cards in a non-interactable carousel ignore all pointer input.
            if (!CarouselShown.IsInteractable)
                return;

            IsPointerOver = true;
            // Hover is registered only when no card is current or the current one is merely
            // Focused, so hovering cannot disturb a card that is Moving or Selected.
            if (InputManager.Instance.CurrentCard == null || InputManager.Instance.CurrentCard.Status == CardUIStatus.Focused)
            {
                if (CarouselShown.Visibility == Visibility.Visible)
                {
                    // InputManager receives entering and exiting cards through these collections
                    // rather than by direct calls.
                    InputManager.Instance.CardsPointerEntering.Add(this);
                    if (CarouselShown.IsMiniCarousel) // If we are in the mini carousel, we zoom the card
                        ChangeStatus(CardUIStatus.Focused);
                    else // Otherwise we remember where the pointer entered
                        PointerEnterPosition = Input.mousePosition;
                }
            }
        }

        /// <summary>
        /// Tells the InputManager that the card is being leaving
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (!CarouselShown.IsInteractable)
                return;

            IsPointerOver = false;
            // Moving and Selected disable the collider, so exits are not forwarded while the card
            // is in those states.
            if (ui.Collider.enabled)
            {
                InputManager.Instance.CardsPointerExiting.Add(this);
                if (CarouselShown.IsMiniCarousel)
                    ChangeStatus(CardUIStatus.Normal);
            }
        }
        
        /// <summary>
        /// tells the InputManager that the card is being pushed
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!CarouselShown.IsInteractable)
                return;
            
            // Only a left mouse button press in this frame counts; other presses are ignored.
            bool isPointerInputMouse = Input.GetMouseButtonDown(0);
            if (!isPointerInputMouse)
                return;
            
            // Highlight the card
            ChangeStatus(CardUIStatus.Focused);
        }
        
        /// <summary>
        /// Tells InputManager that the card has been clicked
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!CarouselShown.IsInteractable)
                return;
            
            // Only a left mouse button release in this frame counts as a click.
            bool isPointerInputMouse = Input.GetMouseButtonUp(0);
            if (!isPointerInputMouse)
                return;
            
            // In the large carousel a click is recorded even while another card is current;
            // elsewhere, only when none is.
            if (InputManager.Instance.CurrentCard == null || CarouselShown.IsLargeCarousel)
            {
                InputManager.Instance.CardPointerClicked = this;
            }
        }
        #endregion
        
        /// <summary>
        /// Highlight the card
        /// </summary>
        /// <param name="highlightByTouch"></param>
        public void Highlight(bool highlightByTouch = true)
        {
            IsHighlighted = true;
            ui.SelectionBorder.gameObject.SetActive(true);
            ui.SelectionBorder.color = Color.white;
            // Stops any running border tween, such as an UnHighlight fade, so it cannot fight the
            // new pulse or deactivate the border later.
            ui.SelectionBorder.DOKill();
            ui.SelectionBorder.DOColor(ResourceManager.Instance.CardSelectionColor, 1f).SetLoops(-2, LoopType.Yoyo);
            if (highlightByTouch)
            {
                // A short punch: the card scales up 10% in 0.1 s and then back with OutBack. For
                // example, a local scale of 1 goes to 1.1 and then back to 1.
                Sequence seq = DOTween.Sequence();
                seq.SetAutoKill();
                var scale = base.gameObject.transform.localScale.x;
                seq.Append(base.gameObject.transform.DOScale(scale * 1.1f, 0.1f));
                seq.Append(base.gameObject.transform.DOScale(scale, 0.1f).SetEase(Ease.OutBack));
            }
        }

        /// <summary>
        /// If the card leaves the carousel
        /// </summary>
        public void UnHighlight()
        {
            IsHighlighted = false;
            ui.SelectionBorder.DOKill();
            // The border fades out and is deactivated only when the fade completes; Highlight
            // resets it to opaque white and reactivates it.
            ui.SelectionBorder.DOFade(0f, 0.3f).OnComplete(() =>
            {
                ui.SelectionBorder.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Change the behavior of the card according to its status
        /// </summary>
        /// <param name="newStatus"></param>
        public void ChangeStatus(CardUIStatus newStatus)
        {
            // From Normal to Focused
            if ((Status == CardUIStatus.Normal || Status == CardUIStatus.Focused || Status == CardUIStatus.Moving) && newStatus == CardUIStatus.Focused)
            {
                // Transitions not matched by any branch below are ignored and leave Status
                // unchanged. Focused can be entered from Normal, Focused or Moving.
                Status = CardUIStatus.Focused;

                if (!IsResizing)
                    PointerEnterPosition = Input.mousePosition;

                // Only one card may be current; the previous one is sent to Normal, which only
                // takes effect if it was Focused or Moving.
                if (InputManager.Instance.CurrentCard != null && InputManager.Instance.CurrentCard != this)
                    InputManager.Instance.CurrentCard.ChangeStatus(CardUIStatus.Normal);

                InputManager.Instance.CurrentCard = this;
            }
            // From Normal to Moving
            else if (Status == CardUIStatus.Normal && newStatus == CardUIStatus.Moving)
            {
                Status = CardUIStatus.Moving;
                // Disabling the collider stops the card from receiving pointer events while it
                // moves; the shadow renderer draws only its shadow.
                ui.Collider.enabled = false;
                ui.Shadow.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                ui.Shadow.gameObject.SetActive(true);
            }
            // From Focused to Normal
            else if (Status == CardUIStatus.Focused && newStatus == CardUIStatus.Normal)
            {
                Status = CardUIStatus.Normal;
                PointerEnterPosition = Vector3.zero;

                if (InputManager.Instance.CurrentCard == this)
                    InputManager.Instance.CurrentCard = null;
            }   
            // From Normal or Focused to Selected
            else if ((Status == CardUIStatus.Focused || Status == CardUIStatus.Normal) && newStatus == CardUIStatus.Selected)
            {
                Status = CardUIStatus.Selected;
                ui.Collider.enabled = false;
                ui.Shadow.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                ui.Shadow.gameObject.SetActive(true);
                
                // Sorting layer
                ui.SortingGroup.sortingLayerName = "Hand";
                // Order 100 on the Hand layer is above the values RefreshSortingLayer gives hand
                // cards (their index, or Count + 1) while the hand holds fewer than 99 cards.
                ui.SortingGroup.sortingOrder = 100;

                // Each player in range of the card is marked. If the card makes a target lose
                // life, can be avoided and targets a player, that player's missed symbol is also
                // highlighted.
                foreach (Player player in GameplayManager.GameplayLogic.GetPlayersInRange(Card))
                {
                    PlayerUI playerUI = GameViewManager.GameView.GetPlayerUI(player.Index);
                    playerUI.SetInRange();
                    
                    // If the card is an attack, we highlight the missed symbole 
                    TargetLoseLife aTargetLoseLifeAction = Card.GetCardActionOfType<TargetLoseLife>();
                    if (aTargetLoseLifeAction != null && aTargetLoseLifeAction.CanBeAvoid && aTargetLoseLifeAction.To == Target.TargetPlayer)
                        playerUI.SetMissedSymboleHighlighted();
                }
            }
            // From Selected to Moving
            else if (Status == CardUIStatus.Selected && newStatus == CardUIStatus.Moving)
            {
                // The collider stays disabled and the shadow stays visible from the Selected step.
                Status = CardUIStatus.Moving;
                IsHighlighted = false;
            }
            // From Moving to Normal
            else if (Status == CardUIStatus.Moving && newStatus == CardUIStatus.Normal)
            {
                // The collider is not re-enabled here; Updated does that once the card is Normal
                // in the mini carousel.
                Status = CardUIStatus.Normal;
                PointerEnterPosition = Vector3.zero;

                if (InputManager.Instance.CurrentCard == this)
                    InputManager.Instance.CurrentCard = null;
            }
        }
        
        /// <summary>
        /// Setting the position, activating to zero localScale etc...
        /// </summary>
        public void Updated()
        {
            // Clears the resize flag and records the card's resting world position.
            IsResizing = false;
            InitialPosition = transform.position;
            if (Status == CardUIStatus.Focused) // We are doing something over the card, it is not normal
                PointerEnterPosition = Input.mousePosition; 
            // A zero scale is treated as the card having been removed, so its GameObject is
            // deactivated.
            if (transform.localScale == Vector3.zero) // The card is not shown (It has been killed)
                gameObject.SetActive(false);
            if (Status == CardUIStatus.Normal && CarouselShown.IsMiniCarousel) // Back to normal in the mini carousel: the collider is enabled again and the shadow hidden
            {
                ui.Collider.enabled = true;
                ui.Shadow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sets the layer and order from CarouselShown. Deck cards use Front with order 10 + index.
        /// Cards in the mini carousel for Hand or InCenter use Hand with order = index, or Count +
        /// 1 for that carousel's current card when ChangeDepthCurrentCard is set. The large
        /// carousel uses Front with Count + 4 for the focused card and Count + 3 minus the distance
        /// from it for the others. For example, with 5 cards focused at index 2, index 2 gets 9,
        /// indexes 1 and 3 get 7, and 0 and 4 get 6. Anything else gets Front with order 1.
        /// </summary>
        public void RefreshSortingLayer()
        {
            // On back card (always on top, ordered by the card index)
            if (CarouselShown?.CardZone == CardZone.Deck)
            {
                ui.SortingGroup.sortingLayerName = "Front";
                ui.SortingGroup.sortingOrder = 10 + CarouselShown.Cards.IndexOf(this);
            }
            // Current player mini carousel
            else if (CarouselShown != null && !CarouselShown.IsLargeCarousel && (CarouselShown.CardZone == CardZone.Hand || CarouselShown.CardZone == CardZone.InCenter))
            {
                int index = CarouselShown.Cards.IndexOf(this);
                ui.SortingGroup.sortingLayerName = "Hand";
                ui.SortingGroup.sortingOrder = index;
                if (this == CarouselShown.CurrentCard && CarouselShown.ChangeDepthCurrentCard)
                    ui.SortingGroup.sortingOrder = CarouselShown.Cards.Count + 1;
            }
            // Large carousel
            else if (CarouselShown != null && CarouselShown.IsLargeCarousel)
            {
                int index = CarouselShown.Cards.IndexOf(this);
                // With no focused card, Find returns null and IndexOf gives -1, so diff is index +
                // 1. For example, index 0 then gets Count + 2.
                var cardWithStatus = CarouselShown.Cards.Find(c => c.IsStatus(CardUIStatus.Focused));
                int cardFocusedIndex = CarouselShown.Cards.IndexOf(cardWithStatus);
                float diff = index - cardFocusedIndex;
                ui.SortingGroup.sortingLayerName = "Front";
                ui.SortingGroup.sortingOrder = index == cardFocusedIndex ? CarouselShown.Cards.Count + 4 : CarouselShown.Cards.Count + 3 - (int)Mathf.Abs(diff);
            }
            // Default -> Cards that should be always below current carousel ones
            else
            {
                ui.SortingGroup.sortingLayerName = "Front";
                ui.SortingGroup.sortingOrder = 1;
            }
        }
        
        /// <summary>
        /// Turn the card from BackCard to FrontCard
        /// </summary>
        /// <returns></returns>
        public IEnumerator Turn()
        {
            Sequence seq = DOTween.Sequence();
            // Rotating to 90 degrees leaves the card edge-on, so swapping to the front face at
            // that moment is not visible. It then snaps to -90 and rotates to 0 with an OutBack
            // overshoot.
            seq.Append(transform.DOLocalRotate(new Vector3(0, 90, 0), 0.2f).OnComplete(() =>
            {
                Card.ShowBack = false;
                Refresh();
            }));
            seq.Append(transform.DOLocalRotate(new Vector3(0, -90, 0), 0f));
            seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.OutBack, 4f));

            SoundManager.Instance.PlayPickCard();
            // Yields until the whole turn sequence finishes, so a caller running this with
            // StartCoroutine resumes only after the card faces front.
            yield return seq.Play().WaitForCompletion();
        }
        
        /// <summary>
        /// Hide the card bottom part
        /// </summary>
        /// <param name="immediate"></param>
        public void ShowSpriteMask(bool immediate = false)
        {
            ui.SpriteMask.enabled = true;
            // With VisibleOutsideMask, the parts under the mask are hidden as alphaCutoff is
            // animated down to 0, and the point text fades out.
            ui.SpriteRenderers.ForEach(s => { s.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask; });
            if (immediate)
            {
                ui.SpriteMask.alphaCutoff = 0;
                ui.CardPoint.alpha = 0;
            }
            else
            {
                DOTween.To(() => ui.SpriteMask.alphaCutoff, (x) => ui.SpriteMask.alphaCutoff = x, 0f, 0.3f);
                ui.CardPoint.DOFade(0f, 0.05f);
            }
        }
        
        /// <summary>
        /// Show the card bottom part
        /// </summary>
        /// <param name="immediate"></param>
        public void HideSpriteMask(bool immediate = false)
        {
            // Does nothing when the mask is already disabled, so repeated calls are harmless.
            if (ui.SpriteMask.enabled)
            {
                ui.SpriteRenderers.ForEach(s => { s.maskInteraction = SpriteMaskInteraction.None; });
                if (immediate)
                {
                    ui.SpriteMask.alphaCutoff = 1;
                    ui.CardPoint.alpha = 1;
                    ui.SpriteMask.enabled = false;
                }
                else
                {
                    // The mask is switched off only after the cutoff tween reaches 1; the point
                    // text fades back in after a 0.05 s delay.
                    DOTween.To(() => ui.SpriteMask.alphaCutoff, (x) => ui.SpriteMask.alphaCutoff = x, 1f, 0.1f).OnComplete(() =>
                    {
                        ui.SpriteMask.enabled = false;
                    });
                    ui.CardPoint.DOFade(1f, 0.05f).SetDelay(0.05f);
                }                 
            }
        }
        
        /// <summary>
        /// To string overriden
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With no card, the result is the object name followed by " - ".
            return this.name + " - " + Card?.ToString();
        }
    }
}
