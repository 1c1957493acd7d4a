/*
 * Manages a single text-entry popup. On enable, the field gets keyboard focus and a listener that
 * hides the error message on each edit. Show clears the field when opening from hidden, and
 * SelectInputFieldContent highlights the whole entry.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RentaBex.AccountManagement.Samples.UI
{
    public class PopupInputField : Popup
    {
        [Serializable]
        public class UIPopupInputField
        {
            public TMP_InputField InputField;
            public TextMeshProUGUI ErrorMessage;
        }

        public UIPopupInputField    uiPopupInputField;

        private void OnEnable()
        {
            uiPopupInputField.InputField.Select();
            uiPopupInputField.InputField.ActivateInputField();
            uiPopupInputField.InputField.onValueChanged.AddListener(this.InputField_OnValueChanged);
        }

        public override void Show() 
        {
            if (Visibility == Visibility.Hidden)
            {
                base.Show();
                uiPopupInputField.InputField.text = string.Empty;
                uiPopupInputField.ErrorMessage.gameObject.SetActive(false);
                uiPopupInputField.InputField.ActivateInputField();
            }
        }

        public void SelectInputFieldContent()
        {
            uiPopupInputField.InputField.Select();
            uiPopupInputField.InputField.ActivateInputField();
            // Anchoring the selection at 0 and then moving to the end with shift set to true
            // selects all the text, so typing replaces a previous value.
            uiPopupInputField.InputField.selectionFocusPosition = 0;
            uiPopupInputField.InputField.MoveTextEnd(true);
        }

        private void    InputField_OnValueChanged(string text)
        {
            // Any edit, even one character, hides an error shown earlier, so the error does not
            // stay beside changed input.
            uiPopupInputField.ErrorMessage.gameObject.SetActive(false);
        }
    }
}
