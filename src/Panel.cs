/*
 * Fades a CanvasGroup in and out over 0.2 s, tracks Visibility from Hidden through Showing and
 * Visible to Hiding, and stays registered with PopupManager while shown. Hide runs the fade-out on
 * CoroutineManager and deactivates the object at the end.
 */
using System.Collections;
using RentaBex.Common.Plugin.Manager.Coroutine;
using DG.Tweening;
using UnityEngine;

public class Panel : MonoBehaviour, UIFrontElement
{
    public RectTransform RectTransform;
    public Visibility Visibility { get; set; }

    public CanvasGroup CanvasGroup;

    private void Reset()
    {
        RectTransform = GetComponent<RectTransform>();
    }

    public void Show()
    {
        // Only a fully hidden panel can be shown; a call made while it is still hiding is ignored.
        if(Visibility != Visibility.Hidden)
        {
            return;
        }
    
        PopupManager.Instance.ShowUIFrontElement(this);
        gameObject.SetActive(true);
        Visibility = Visibility.Showing;
        CanvasGroup.DOKill();
        CanvasGroup.alpha = 0;
        
        CanvasGroup.DOFade(1f, 0.2f)
        .OnComplete(() =>
        {
            Visibility = Visibility.Visible;
        });
    }

    public void Hide()
    {
        if (gameObject.activeInHierarchy)
        {
            CoroutineManager.StartCoroutine(HideAsync());
        }
    }

    public IEnumerator HideAsync()
    {
        Visibility = Visibility.Hiding;
        PopupManager.Instance.HideUIFrontElement(this);
        // Kills an unfinished fade-in so that its OnComplete cannot set Visible after hiding has
        // begun.
        CanvasGroup.DOKill();
        yield return CanvasGroup.DOFade(0f, 0.2f).WaitForCompletion();
        Visibility = Visibility.Hidden;
        gameObject.SetActive(false);
    }
}
