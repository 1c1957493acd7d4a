/*
 * Resets a login-and-password popup each time it opens from the hidden state. Both fields are
 * emptied, and the found and not-found markers and the error text are hidden. The validate button
 * inherited from the base popup is also disabled.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RentaBex.AccountManagement.Samples.UI
{
    public class PopupChooseALogin : Popup
    {
        [Serializable]
        public class UIPopupChooseALogin
        {
            public TMP_InputField Login;
            public TMP_InputField Password;
            public Image LoginNotFound;
            public Image LoginFound;
            public TextMeshProUGUI ErrorMessage;
        }

        public UIPopupChooseALogin           uiPopupChooseALogin;

        public override void Show()
        {
            // The reset runs only from the hidden state, so calling Show on a popup that is
            // already open leaves the typed text and markers as they are.
            if (Visibility == Visibility.Hidden)
            {
                base.Show();
                uiPopupChooseALogin.Login.text = string.Empty;
                uiPopupChooseALogin.Password.text = string.Empty;
                uiPopupChooseALogin.LoginNotFound.gameObject.SetActive(false);
                uiPopupChooseALogin.LoginFound.gameObject.SetActive(false);
                uiPopupChooseALogin.ErrorMessage.gameObject.SetActive(false);


                uiStandard.ValidateButton.interactable = false;
            }
        }
    }
}
