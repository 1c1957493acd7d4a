/*
 * Resets an email popup each time it opens from the hidden state by emptying the field, hiding the
 * error text and focusing the field. The newsletter toggle is not touched, so it keeps its last
 * value.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RentaBex.AccountManagement.Samples.UI
{
    public class PopupWelcome : Popup
    {
        [Serializable]
        public class UIPopupWelcome
        {
            public TMP_InputField Email;
            public Toggle SubscribeNewsletter;
            public TextMeshProUGUI ErrorMessage;
        }

        public UIPopupWelcome uiPopupWelcome;

        public override void Show() 
        {
            if (Visibility == Visibility.Hidden)
            {
                base.Show();
                uiPopupWelcome.Email.text = string.Empty;
                uiPopupWelcome.ErrorMessage.gameObject.SetActive(false);
                // Activating and selecting the field lets the user type the address right away
                // without clicking it first.
                uiPopupWelcome.Email.ActivateInputField();
                uiPopupWelcome.Email.Select();
            }
        }
    }
}
