/*
 * Lays out a list of card views in one of two arrangements and moves them there, either instantly
 * or through one DOTween sequence per card. RefreshCards is the central path: it finds the Focused
 * card, computes each card's target local position, rotation and scale (the arc layout gets its
 * angles from GetCardAngle), then either writes them directly or builds a sequence whose
 * completion callback recomputes IsAnimating and calls WhenUpdated once no card is Moving.
 * CurrentCardIndex and CurrentCard work out the focused card from card statuses on each read. Hide
 * and HideImmediate pull every card to a point below the carousel at zero scale and mark it
 * hidden. ChangeCardHiglighting keeps the highlighted count within QuantityCardsToSelect.
 */
using Assets.Code.Domain.Cards;
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.Model.UI
{
    public class Carousel : SerializedMonoBehaviour
    {
        /// <summary>
        /// Large puts the focused card flat in the middle, with side cards in rows to its left and
        /// right turned about the y axis. MiniAngle places cards on an arc of radius Distance and
        /// turns each about z by its arc angle.
        /// </summary>
        public enum CarouselType
        {
            Large,
            MiniAngle
        }
        public CarouselType Type = CarouselType.MiniAngle;
        public CardZone CardZone;
        public List<CardUI> Cards;
        public Visibility Visibility;

        [Sirenix.OdinInspector.Title("Side")]
        public float ScaleSideCard = 1;
        [Sirenix.OdinInspector.ShowIf("IsLargeCarousel", true)]
        public float SideCardAngle = 80f;
        [Sirenix.OdinInspector.ShowIf("IsLargeCarousel", true)]
        public float DistanceFirstSideCard = 1.25f;
        [ShowIf("IsLargeCarousel", true)]
        public float DistanceBetweenSideCards = .25f;
        public float DepthSideCard = 0.01f;
        /// <summary>
        /// Collider size for unfocused arc cards, except the last card, which keeps
        /// RegularColliderSize. The collider center is shifted by half the size difference so the
        /// extra area grows to one side.
        /// </summary>
        public Vector3 SizeColliderSideCard = new Vector3(2, 2.78f, 0.01f);

        [Sirenix.OdinInspector.Title("Current")]
        [Sirenix.OdinInspector.PropertyTooltip("Echelle de la carte sélectionnée")]
        public float ScaleCurrentCard = 1;
        [Sirenix.OdinInspector.PropertyTooltip("Surélévation de la carte sélectionnée")]
        public float YCurrentCard = 0;
        /// <summary>
        /// Local z of the focused card. In the arc layout it is used only when
        /// ChangeDepthCurrentCard is true.
        /// </summary>
        public float DepthCurrentCard = -1;
        public float RatioSwipeUpCurrentCard = 1f;
        public float SwipeUpDistanceScreenPercent = .05f;
        public float MaxAngleSwipe = 30;
        public float MaxAngleSwipeFirstCard = 30;
        public float MaxAngleSwipeLastCard = 30;
        public bool ChangeDepthCurrentCard = true;
        public Vector3 SizeColliderCurrentCard = new Vector3(2, 2.78f, 0.01f);
        /// <summary>
        /// Null when no card is Focused, because CurrentCardIndex is then -1.
        /// </summary>
        public CardUI CurrentCard
        {
            get
            {
                if (CurrentCardIndex > -1 && CurrentCardIndex < Cards.Count)
                {
                    return Cards[CurrentCardIndex];
                }
                else
                {
                    return null;
                }
            }
        }
        [Sirenix.OdinInspector.Title("Large")]
        [ShowIf("IsLargeCarousel", true)]
        public float SwipeSideDistanceScreenPercent = .1f;

        /// <summary>
        /// Degrees. GetCardAngle converts it to radians and uses it to cap the total arc spread,
        /// whatever the card count.
        /// </summary>
        [Sirenix.OdinInspector.Title("Mini")]
        public float MaxAngle = 1.2f;
        [ShowIf("IsMiniCarousel", true)]
        public float AngleCurrentCard = 0.1f;
        [ShowIf("IsMiniCarousel", true)]
        public float AngleSideCard = 0.1f;
        [ShowIf("IsMiniCarousel", true)]
        public float Distance = 1;   
        [ShowIf("IsMiniCarousel", true)]
        public float CardAngle = 1.570f;

        public Vector3 RegularColliderSize = new Vector3(2, 2.78f, 0.01f);

        [Sirenix.OdinInspector.Title("Debug")]
        public float DebugAngleTotal;
        public float DebugAngleSideCard;
        [Sirenix.OdinInspector.Title("Misc")]
        [Sirenix.OdinInspector.PropertyRange(1, 10)]
        public int MaxCardInHand = 5;
        /// <summary>
        /// Set only by the Large layout, to the index of the focused card at the last refresh. It
        /// is not reset when no card is focused.
        /// </summary>
        public int CurrentCardIndexShown = -1;
        [Sirenix.OdinInspector.PropertyRange(-1, 10)]
        public int CurrentCardIndex
        {
            // Index of the first card whose status is Focused, or -1 if none is. It is searched
            // again on every read.
            get
            {
                var cardFocused = Cards.Find((c) => c.IsStatus(CardUIStatus.Focused));
                var index = -1;
                if (cardFocused != null)
                {
                    index = Cards.IndexOf(cardFocused);
                }
                return index;
            }
        }
        public float SpeedAnimation = 0.1f;
        /// <summary>
        /// Raised for the focused card in the Large layout only. It is queued through the
        /// EventManager rather than invoked in place.
        /// </summary>
        public event Action<CardUI> CardInFrontEvent;
        public Ease EaseType = Ease.InOutCubic;
        public bool IsLargeCarousel
        {
            get
            {
                return Type == CarouselType.Large;
            }
        }
        public bool IsMiniCarousel
        {
            get
            {
                return Type == CarouselType.MiniAngle;
            }
        }
        public bool IsFadingToScaleZero = true;
        /// <summary>
        /// True while any card tween started by RefreshCards may still be running. Each completion
        /// callback recomputes it from the Moving statuses.
        /// </summary>
        public bool IsAnimating;
        public bool IsInteractable = true;
        [HideInInspector]
        public Assets.Code.View.Game.UI.SelectionMode SelectionMode;
        [HideInInspector]
        public int QuantityCardsToSelect;
        [HideInInspector]
        public bool IsSelectionMandatory;
        /// <summary>
        /// Seconds of tween time per unit of distance moved. For example, 500 units gives 0.5 s,
        /// though RefreshCards never uses less than 0.3 s.
        /// </summary>
        public float DurationPerPixel = 0.001f;
        /// <summary>
        /// Computes every non-Selected card's target transform and applies it. With animate it
        /// tweens and staggers each card by 0.05 s times its index when withDelay is set; otherwise
        /// it writes the values at once. It marks the carousel Visible before any card moves.
        /// </summary>
        public void RefreshCards(bool animate, bool withDelay)
        {
            float delay = 0;
            if (withDelay)
            {
                delay = .05f;
            }
            Visibility = Visibility.Visible;
            var cardFocused = Cards.Find((c) => c.IsStatus(CardUIStatus.Focused));
            var indexFocused = Cards.IndexOf(cardFocused);
            // With no cards, no tween will finish and call WhenUpdated, so it is called here.
            if (Cards.Count == 0)
            {
                WhenUpdated();
            }
            foreach (var card in Cards)
            {
                if (card.Status != CardUIStatus.Selected)
                {
                    var i = Cards.IndexOf(card);

                    // Offset from the focused card. With no focused card, indexFocused is -1, so
                    // every card gets a positive offset of i + 1.
                    var index = i - indexFocused;

                    var newDirection = Math.Sign(index);

                    var position = Vector3.zero;
                    var rotation = Vector3.zero;

                    var scale = Vector3.one;

                    card.Refresh();
                    float total = Cards.Count;
                    if (Type == CarouselType.MiniAngle)
                    {
                        card.gameObject.SetActive(i < total);
                        if (i >= total)
                        {
                            continue;

                        }
                        float angle = GetCardAngle(card);
                        if (i != indexFocused)
                        {
                            // When a card is focused, side cards get negative z, growing with
                            // their distance from it. With no focus they get positive z. When
                            // ChangeDepthCurrentCard is false, depth grows with the plain list
                            // index.
                            var depthDirectionMultiplier = indexFocused == -1 ? 1 : -1;
                            var depthZ = (ChangeDepthCurrentCard ? depthDirectionMultiplier * DepthSideCard * Mathf.Abs(index) : DepthSideCard * Mathf.Abs(i));
                            // Point on a circle of radius Distance, moved down by Distance so the
                            // arc's top lies at the origin.
                            position = new Vector3
                            (
                                Mathf.Cos(angle) * Distance,
                                Mathf.Sin(angle) * Distance - Distance,
                                0 + depthZ
                            );
                            scale = Vector3.one * ScaleSideCard;
                            card.ui.Collider.size = (i == Cards.Count - 1) ? RegularColliderSize : SizeColliderSideCard;
                            card.ui.Collider.center = ((card.ui.Collider.size - RegularColliderSize) / 2);
                            card.IsResizing = true;
                        }
                        else
                        {
                            var cardFocusedZ = (ChangeDepthCurrentCard ? DepthCurrentCard : DepthSideCard * Mathf.Abs(i));
                            // The focused card sits on a larger radius, Distance + YCurrentCard,
                            // so it is pushed outward along its own radial direction.
                            position = new Vector3
                            (
                                Mathf.Cos(angle) * (Distance + YCurrentCard),
                                Mathf.Sin(angle) * (Distance + YCurrentCard) - Distance,
                                0 + cardFocusedZ
                            );
                            scale = Vector3.one * ScaleCurrentCard;
                            card.ui.Collider.size = SizeColliderCurrentCard;
                            card.ui.Collider.center = (SizeColliderCurrentCard - RegularColliderSize) / 2;
                            card.IsResizing = true;
                        }

                        // Euler degrees. The arc angle plus CardAngle, both in radians, is
                        // converted to degrees.
                        rotation = new Vector3(0, 0, Mathf.Rad2Deg * (angle + CardAngle));
                        // The local player's card in the Reserve zone is pulled to (0, -2, 0) at
                        // zero scale while the player tabs panel is visible. The block below then
                        // hides it or shrinks it away.
                        if (CardZone == CardZone.Reserve && card.Card.PlayerIndex == Manager.GameplayManager.GameplayLogic.LocalPlayer.Index && (GameViewManager.GameView as View.GameView).ui.PlayerTabsPanel.Visibility == Visibility.Visible)
                        {
                            position = new Vector3(0, -2, 0);
                            scale = Vector3.zero;
                        }

                    }
                    else
                    {
                        #region large

                        if (i != indexFocused)
                        {
                            // Example: the focused card is at 2 and this card is at 4, so index =
                            // 2 and direction = 1. x = 1.25 + 0.25 × 1 = 1.5. For the card at 0, x
                            // = -1.5, and its y rotation is -SideCardAngle.
                            position = new Vector3(DistanceFirstSideCard * newDirection + DistanceBetweenSideCards * (index - newDirection), 0, DepthSideCard * Mathf.Abs(index));
                            rotation = new Vector3(0, SideCardAngle * newDirection, 0);
                            scale = Vector3.one * ScaleSideCard;
                        }
                        else
                        {
                            CurrentCardIndexShown = i;
                            position = new Vector3(0, YCurrentCard, DepthCurrentCard);
                            rotation = new Vector3();
                            scale = Vector3.one * ScaleCurrentCard;
                            if (CardInFrontEvent != null)
                            {
                                RentaBex.Common.Plugin.Manager.Event.EventManager.Instance.QueueEvent<CardUI>(CardInFrontEvent, card);
                            }
                        }
                        // Every card in the Large layout uses the focused-card collider, whether
                        // it is focused or not.
                        card.ui.Collider.size = SizeColliderCurrentCard;
                        card.ui.Collider.center = (SizeColliderCurrentCard - RegularColliderSize) / 2;
                        #endregion
                    }

                    bool sizeIsZeroCurrent = Tools.AreVectors3Equals(card.transform.localScale, Vector3.zero);
                    bool sizeToBeZero = IsFadingToScaleZero && Tools.AreVectors3Equals(scale, Vector3.zero);
                    float sqrDist = Vector3.SqrMagnitude(card.transform.localPosition - position);
                    // The card is already at zero scale, should stay there, and is close to its
                    // target, so it is only deactivated and gets no tween.
                    if (sizeIsZeroCurrent && sizeToBeZero && sqrDist < 0.65f)
                    {
                        card.transform.gameObject.SetActive(false);
                    }
                    else
                    {
                        card.transform.gameObject.SetActive(true);
                        if (animate)
                        {
                            // Any running sequence is stopped without completing, so the new one
                            // starts from wherever the card is now.
                            if (card.Seq != null && !card.Seq.IsComplete())
                            {
                                card.Seq.Kill();
                            }

                            card.Seq = DOTween.Sequence();
                            // Distance-based duration with a 0.3 s floor. A move of 2 units gives
                            // 0.002 s, which is raised to 0.3 s.
                            float duration = Math.Max(.3f, (float)Math.Sqrt(sqrDist) * DurationPerPixel);
                            float scalingDuration = 0.15f;
                            Vector3 scaleTarget = Vector3.one * 0.4f;
                            // A card that is currently invisible first grows to 0.4 scale over
                            // 0.15 s, then moves.
                            if (sizeIsZeroCurrent)
                            {
                                card.Seq.Append(card.transform.DOScale(scaleTarget, scalingDuration).SetEase(EaseType));
                            }
                            card.Seq.Append(card.transform.DOLocalMove(position, duration, false).SetEase(EaseType));
                            card.Seq.Join(card.transform.DOLocalRotate(rotation, duration, RotateMode.Fast).SetEase(EaseType));

                            // When shrinking to zero, the card goes to 0.4 during the move and
                            // reaches its final scale only afterwards. So it stays visible while
                            // it travels.
                            if (sizeToBeZero)
                            {
                                card.Seq.Join(card.transform.DOScale(scaleTarget, duration).SetEase(EaseType));
                                card.Seq.Append(card.transform.DOScale(scale, scalingDuration).SetEase(EaseType))
                                ;

                            }
                            else
                            {
                                card.Seq.Join(card.transform.DOScale(scale, duration).SetEase(EaseType));
                            }
                            // Per-card stagger. With withDelay the card at index 3 starts after
                            // 0.15 s; without it, all cards start together.
                            card.Seq.SetDelay(delay * i);
                            OnCardStartMoving(card);
                            // Cards that are not Focused return to Normal. WhenUpdated runs only
                            // from the callback that finds no card still Moving.
                            card.Seq.OnComplete(() =>
                            {
                                card.RefreshSortingLayer();
                                if (!card.IsStatus(CardUIStatus.Focused))
                                {
                                    card.ChangeStatus(CardUIStatus.Normal);
                                }
                                IsAnimating = Cards.Exists((c) => c.Status == CardUIStatus.Moving);
                                card.Updated();
                                if (!IsAnimating)
                                {
                                    WhenUpdated();
                                }
                            });
                            // Set after the sequence is built. An earlier callback may have
                            // cleared it, but this new tween has not finished yet.
                            IsAnimating = true;
                        }
                        else
                        {
                            // Kill(true) jumps the running tween to its end before the direct
                            // values below replace its result.
                            if (card.Seq != null && !card.Seq.IsComplete())
                            {
                                card.Seq.Kill(true);
                            }
                            card.transform.localPosition = position;
                            card.transform.localRotation = Quaternion.Euler(rotation);
                            card.transform.localScale = scale;
                            card.Updated();
                            card.RefreshSortingLayer();
                        }
                        card.RefreshSortingLayer();
                    }
                }
            }
        }
        /// <summary>
        /// The sprite mask is shown only for Hand cards. In the InActive zone, the active slot is
        /// shown while any card has this carousel as its CarouselShown.
        /// </summary>
        private void OnCardStartMoving(CardUI cardUI)
        {
            if (CardZone == CardZone.Hand)
            {
                cardUI.ShowSpriteMask();
            }
            else
            {
                cardUI.HideSpriteMask();
            }
            if (CardZone == CardZone.InActive)
            {
                if (Cards.Exists((c) => c.CarouselShown == this))
                {
                    StartCoroutine((GameViewManager.GameView as View.GameView).ShowActiveSlot());
                }
            }
        }
        /// <summary>
        /// Counterpart of OnCardStartMoving. In the InActive zone it hides the active slot once no
        /// card has this carousel as its CarouselShown.
        /// </summary>
        private void WhenUpdated()
        {
            if (CardZone == CardZone.InActive)
            {
                if (!Cards.Exists((c) => c.CarouselShown == this))
                {
                    GameViewManager.GameView.HideActiveSlot();
                }

            }
        }
        /// <summary>
        /// Returns a card's arc angle in radians. The cards are spread evenly and symmetrically
        /// around 90 degrees, and a gap of AngleCurrentCard is left on each side of the focused
        /// card.
        /// </summary>
        public float GetCardAngle(CardUI card)
        {
            var cardFocused = Cards.Find((c) => c.IsStatus(CardUIStatus.Focused));
            var indexFocused = Cards.IndexOf(cardFocused);
            float maxAngle = MaxAngle * Mathf.Deg2Rad;
            var currentCardAngle = AngleCurrentCard * Mathf.Deg2Rad;
            var sideCardAngle = AngleSideCard * Mathf.Deg2Rad;

            var cardIsFocused = card.Status == CardUIStatus.Focused;

            // Two gaps, one on each side of the focused card. With no focus there are none.
            float currentCardCount = (cardFocused != null) ? 2 : 0;
            float borderAngle = (Cards.Count - 1f) * sideCardAngle + currentCardCount * currentCardAngle;
            borderAngle = Mathf.Min(borderAngle, maxAngle);
            // Side spacing is recomputed so that the side cards plus the gaps fill the capped
            // spread exactly.
            sideCardAngle = (borderAngle - (currentCardCount * currentCardAngle)) / (Cards.Count - 1f);
            // A single card divides by zero here. A NaN result is replaced by 0 spacing.
            if (float.IsNaN(sideCardAngle))
            {
                sideCardAngle = 0;
            }
            int i = Cards.IndexOf(card);
            // Works out to (border + π)/2 − spacing × i. Card 0 sits at 90° plus half the spread,
            // and later cards step down toward 90° minus half.
            float angle = borderAngle - sideCardAngle * i - (borderAngle - Mathf.Deg2Rad * 180) / 2;
            // Worked defaults with 5 cards and card 2 focused: the spread is 0.6° and the spacing
            // 0.1°. Cards land at 90.3, 90.2, 90.0, 89.8 and 89.7 degrees, and the last card loses
            // both gaps.
            if (cardIsFocused)
            {
                angle -= currentCardAngle;
            }
            else if (cardFocused != null && i > indexFocused)
            {
                angle -= currentCardCount * currentCardAngle;
            }
            return angle;
        }

        [Sirenix.OdinInspector.Button]
        public void RefreshImmediate()
        {
            RefreshCards(false, false);
        }
        public void RefreshAnimated(bool withDelay = false)
        {
            RefreshCards(true, withDelay);
        }
        CardUI _lastCardUIHighlighted;
        /// <summary>
        /// Call after a card's highlight changes. If the count now exceeds the quota, the
        /// previously remembered highlighted card is unhighlighted, so with a quota of 1 picking B
        /// replaces A. The card passed in then becomes the remembered one if it is highlighted.
        /// </summary>
        public void ChangeCardHiglighting(CardUI cardUI)
        {

            var countHighLighted = Cards.FindAll((c) => c.IsHighlighted).Count;
            if (countHighLighted > QuantityCardsToSelect)
            {
                _lastCardUIHighlighted.UnHighlight();
            }
            if (cardUI.IsHighlighted)
            {
                _lastCardUIHighlighted = cardUI;
            }
            
            (GameViewManager.GameView as View.GameView).RefreshCarouselButtons();
            (GameViewManager.GameView as View.GameView).RefreshLargeCarouselSelectionMessage();
        }
        /// <summary>
        /// Valid only when the count matches exactly. Fewer highlighted cards than the quota is
        /// also invalid.
        /// </summary>
        public bool IsSelectionValid()
        {
            var countHighLighted = Cards.FindAll((c) => c.IsHighlighted).Count;
            return countHighLighted == QuantityCardsToSelect;
        }
        /// <summary>
        /// Same end state as Hide, with no animation. Running sequences are stopped where they are,
        /// and the rotation is set to the one the arc layout would give.
        /// </summary>
        public void HideImmediate()
        {
            Cards.ForEach((c) =>
            {
                if (c.Seq != null && !c.Seq.IsComplete())
                {
                    c.Seq.Kill();
                }
                c.transform.localPosition = new Vector3(0, -2, 0);
                c.transform.localScale = Vector3.zero;
                c.transform.localRotation = Quaternion.Euler(0, 0, (GetCardAngle(c) + CardAngle) * Mathf.Rad2Deg);
            });
            Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Linear in distance, for example 300 units × 0.001 = 0.3 s. There is no floor, unlike the
        /// duration inside RefreshCards.
        /// </summary>
        public float GetDuration(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from,to)*DurationPerPixel;
        }
        /// <summary>
        /// Does nothing unless the carousel is Visible. It starts the shrink tweens and marks the
        /// carousel Hidden at once, without waiting for them, then yields a single frame.
        /// </summary>
        public IEnumerator Hide(bool withDelay = true)
        {
            if (Visibility == Visibility.Visible)
            {
                Visibility = Visibility.Hiding;
                for (int j = 0; j < Cards.Count; j++)
                {
                    // Walks the list from the end, so with withDelay the last card leaves first
                    // and each earlier card starts 0.05 s later.
                    var i = Cards.Count - 1 - j;
                    CardUI card = Cards[i];
                    if (card.Seq != null && !card.Seq.IsComplete())
                    {
                        card.Seq.Kill();
                    }
                    card.Seq = DOTween.Sequence();
                    Vector3 rotation = new Vector3(0, 0, (GetCardAngle(card) + CardAngle) * Mathf.Rad2Deg);
                    Vector3 position = new Vector3(0, -2, 0);
                    float duration = SpeedAnimation;
                    card.Seq.Append(card.transform.DOLocalMove(position, duration, false));
                    card.Seq.Join(card.transform.DOScale(Vector3.zero, duration));
                    card.Seq.Join(card.transform.DOLocalRotate(rotation, duration, RotateMode.Fast));
                    if (withDelay)
                    {
                        card.Seq.SetDelay(j * .05f);
                    }
                    // Hidden cards are dropped from the input manager's pending pointer enter and
                    // exit lists.
                    InputManager.Instance.CardsPointerEntering.Remove(card);
                    InputManager.Instance.CardsPointerExiting.Remove(card);
                }
                Visibility = Visibility.Hidden;
            }
            yield return null;
        }
    }
}
