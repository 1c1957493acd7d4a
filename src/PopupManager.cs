/*
 * Tracks which front UI elements are shown and fades a shared background in when the first one
 * appears and out once none remain. Hiding waits slightly longer than the 0.2 s fade before
 * checking the list. This lets an element shown right after another is hidden keep the background
 * up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using RentaBex.Common.Plugin.Manager.Coroutine;
using System.Linq;

public class PopupManager : MonoBehaviour {

    public static PopupManager Instance;

    public CanvasGroup CanvasGroupBackground;
    public List<UIFrontElement> VisibleUIFrontElements = new List<UIFrontElement>();

    /// <summary>
    /// Fade state of the shared background, kept separately from the states of the elements.
    /// </summary>
    private Visibility _visibility = Visibility.Hidden;

    private void OnEnable()
    {
        Instance = this;
    }

    public void ShowUIFrontElement(UIFrontElement uiFrontElement)
    {
        // An element that is not Hidden is ignored entirely and is not added to the list.
        if (uiFrontElement.Visibility != Visibility.Hidden)
        {
            return;
        }
        if (VisibleUIFrontElements.Count == 0)
        {
            if (_visibility == Visibility.Hidden || _visibility == Visibility.Hiding)
            {
                _visibility = Visibility.Showing;
                // Killing without completing stops a running fade-out before its callback can
                // deactivate the background.
                CanvasGroupBackground.DOKill(false);
                CanvasGroupBackground.gameObject.SetActive(true);
                CanvasGroupBackground.alpha = 0;
                CanvasGroupBackground.DOFade(1, 0.2f).OnComplete(() =>
                {
                    _visibility = Visibility.Visible;
                });
            }
        }

        var popup = uiFrontElement as Popup;
        if (popup != null)
        {
            // Popups are moved under the background and made the last sibling so they draw above
            // it.
            popup.transform.SetParent(CanvasGroupBackground.transform);
            popup.uiStandard.RectTransform.SetAsLastSibling();
        }

        if (!VisibleUIFrontElements.Contains(uiFrontElement))
        {
            VisibleUIFrontElements.Add(uiFrontElement);
        }
    }

    public void HideUIFrontElement(UIFrontElement uiFrontElement)
    {
        VisibleUIFrontElements.Remove(uiFrontElement);
        CoroutineManager.StartCoroutine(HideUIFrontElementAsync());
    }

    private IEnumerator HideUIFrontElementAsync()
    {
        //yield necessary to let a chance other to spawn after this client code
        yield return new WaitForSeconds(.21f);
        // After 0.21 s the background fades only if the list is still empty. The kill stops any
        // fade-in, so its callback cannot set Visible after hiding begins.
        if (VisibleUIFrontElements.Count == 0)
        {
            if (_visibility == Visibility.Visible || _visibility == Visibility.Showing)
            {
                _visibility = Visibility.Hiding;
                CanvasGroupBackground.DOKill(false);
                CanvasGroupBackground.alpha = 1;
                CanvasGroupBackground.DOFade(0, 0.2f).OnComplete(() =>
                {
                    CanvasGroupBackground.gameObject.SetActive(false);
                    _visibility = Visibility.Hidden;
                });
            }
        }

        yield return null;
    }
}
