/*
 * Slides a panel vertically to show or hide it, tracking progress in Visibility. Show moves the
 * anchored Y to 0 over 0.5 s and Hide moves it to 100 over 0.1 s; each tween's completion callback
 * sets the settled state.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using DG.Tweening;

public class ActiveDiscardUI : SerializedMonoBehaviour,UIFrontElement
{
    [System.Serializable]
    public class UI
    {
        public RectTransform RectTransform;
    }

  

    public UI ui;

    /// <summary>
    /// Starts as Visible, so the first Show call does nothing until Hide has run.
    /// </summary>
    public Visibility Visibility { get; set; }=Visibility.Visible;

    public void Show()
    {
        // Only acts from Hidden or Hiding, so calling Show again while showing or shown does not
        // restart the slide.
        if(Visibility==Visibility.Hidden || Visibility == Visibility.Hiding)
        {
            Visibility = Visibility.Showing;
            ui.RectTransform.DOAnchorPosY(0, 0.5f).OnComplete(()=> { Visibility = Visibility.Visible; });
        }
    }

    public void Hide()
    {
        // Mirrors Show: only acts from Visible or Showing, so repeated Hide calls start no second
        // tween.
        if (Visibility == Visibility.Visible || Visibility == Visibility.Showing)
        {
            Visibility = Visibility.Hiding;
            ui.RectTransform.DOAnchorPosY(100, 0.1f).SetEase(Ease.OutCubic).OnComplete(() => { Visibility = Visibility.Hidden; });
        }
    }
}
