/*
 * Modal popup that stores validate and cancel callbacks on Show, animates in with a 0.2 s fade and
 * a 0.95-to-1 scale, and animates out in reverse before it deactivates. Escape and Enter, checked
 * in Update, go to Cancel and Validate. These run the stored callback or, if there is none, press
 * the matching on-screen button. Visibility gates both Show and input, and ShowInPopupManager
 * decides whether the popup registers with PopupManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup : SerializedMonoBehaviour, UIFrontElement
{   
    [Serializable]
    public class UIPopupStandard
    {
        public RectTransform RectTransform;
        public TextMeshProUGUI MessageText;
        public ContentSizeFitter MessageContentSizeFitter;
        public CanvasGroup CanvasGroup;
        public Selectable CancelButton;
        public Selectable ValidateButton;
    }

    [ShowInInspector]
    public Visibility Visibility { get; set; }

    public UIPopupStandard uiStandard;

    public bool HidingByPressingBackButton = true; 
    public bool ValidateByPressingEnter = true; 

    public bool ShowInPopupManager = true;

    protected Action _actionOnValidate;
    protected Action _actionOnCancel;

    void Reset()
    {
        uiStandard.RectTransform = GetComponent<RectTransform>();
    }
    public void Update()
    {
        if (HidingByPressingBackButton && Input.GetKeyUp(KeyCode.Escape))
        {
            // Key presses pass false so that Cancel can forward to the on-screen button instead of
            // just hiding.
            Cancel(false);
        }

        if(ValidateByPressingEnter && Input.GetKeyUp(KeyCode.Return))
        {
            Validate(false);
        }
    }

    public virtual void Show()
    {
        // Shows the current message text with no callbacks and with both buttons visible.
        Show("", null, null, true, true, false);
    }

    public void Show(string message = "", Action actionOnValidate = null, Action actionOnCancel = null, bool showCancelButton = true, bool showValidateButon = true, bool forceShowingMessage = false)
    {
        // Nothing happens outside play mode. A popup that is not hidden is reshown only with
        // forceShowingMessage, which also replaces its callbacks.
        if (Application.isPlaying && (Visibility == Visibility.Hidden || forceShowingMessage))
        {
            // An empty message keeps the text already in the component.
            if (uiStandard.MessageText != null && !string.IsNullOrEmpty(message))
            {
                uiStandard.MessageText.text = message;
            }
            // Each Show overwrites both callbacks, so passing null clears those from an earlier
            // Show.
            _actionOnValidate = actionOnValidate;
            _actionOnCancel = actionOnCancel;

            // Buttons configuration
            if (uiStandard.CancelButton != null)
            {
                uiStandard.CancelButton.gameObject.SetActive(showCancelButton);
            }

            if (uiStandard.ValidateButton != null)
            {
                uiStandard.ValidateButton.gameObject.SetActive(showValidateButon);
            }

            if(ShowInPopupManager)
            {
                PopupManager.Instance.ShowUIFrontElement(this);
            }

            Visibility = Visibility.Showing;

            gameObject.SetActive(true);
            if (uiStandard.CanvasGroup != null)
            {
                uiStandard.CanvasGroup.alpha = 0f;
                uiStandard.CanvasGroup.DOFade(1f, 0.2f);
            }

            transform.localScale = Vector3.one * 0.95f;
            transform.DOScale(1, 1);
            // Visible is set only when this 1 s scale tween ends; until then the state is Showing,
            // which Validate and Cancel still accept.
            transform.DOScale(1f, 1f)
            .OnComplete(() =>
            {
                Visibility = Visibility.Visible;
            });


            if (uiStandard.MessageContentSizeFitter != null)
            {
                // Applies the fitter's vertical size for the new text at once.
                uiStandard.MessageContentSizeFitter.SetLayoutVertical();
            }
        }
    }

    public virtual void Validate(bool fromButtonClicked)
    {
        // Input while Hidden or Hiding is ignored, which also stops repeated key presses during
        // the fade-out.
        if(Visibility != Visibility.Visible && Visibility != Visibility.Showing)
        {
            return;
        }

        // With a callback, the callback runs and the popup hides, whatever the source. Without
        // one, a key press clicks the active validate button and leaves the rest to that button's
        // handlers. A button click only hides. A key press with no active button does nothing.
        if (_actionOnValidate != null)
        {
            _actionOnValidate();
            Hide();
        }
        else if (!fromButtonClicked && uiStandard.ValidateButton != null && uiStandard.ValidateButton.gameObject.activeInHierarchy)
        {
            if (uiStandard.ValidateButton is Button)
            {
                (uiStandard.ValidateButton as Button).onClick.Invoke();
            }
            else if (uiStandard.ValidateButton is ButtonExtended)
            {
                (uiStandard.ValidateButton as ButtonExtended).Pressed.Invoke();
            }
        }
        else if (fromButtonClicked)
        {
            Hide();
        }
    }

    public virtual void Cancel(bool fromButtonClicked)
    {
        if(Visibility != Visibility.Visible && Visibility != Visibility.Showing)
        {
            return;
        }

        if (_actionOnCancel != null)
        {
            _actionOnCancel();
            Hide();
        }
        else if (!fromButtonClicked && uiStandard.CancelButton != null && uiStandard.CancelButton.gameObject.activeInHierarchy)
        {
            if (uiStandard.CancelButton is Button)
            {
                (uiStandard.CancelButton as Button).onClick.Invoke();
            }
            else if (uiStandard.CancelButton is ButtonExtended)
            {
                (uiStandard.CancelButton as ButtonExtended).Pressed.Invoke();
            }
        }
        else if (fromButtonClicked)
        {
            Hide();
        }

    }

    public virtual void Hide()
    {
        // this != null uses Unity's overloaded comparison, so a destroyed popup does not start the
        // coroutine.
        if (this != null && gameObject != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(HideAsync());
        }
    }

    public virtual IEnumerator HideAsync()
    {
        // Kills the scale-in tween so that its OnComplete cannot set Visible once hiding has
        // begun.
        transform.DOKill();
        Visibility = Visibility.Hiding;
        if (ShowInPopupManager)
        {
            PopupManager.Instance.HideUIFrontElement(this);
        }

        if (uiStandard.CanvasGroup != null)
        {
            // Alpha restarts from 1, so the fade-out always runs its full 0.2 s.
            uiStandard.CanvasGroup.alpha = 1f;
            uiStandard.CanvasGroup.DOFade(0f, 0.2f);
        }

        yield return transform.DOScale(.95f, 0.2f).WaitForCompletion();
        Visibility = Visibility.Hidden;
        gameObject.SetActive(false);
    }
}
