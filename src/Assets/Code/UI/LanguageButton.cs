/*
 * Switches the game's localization language when this button's toggle is turned on. OnValueChanged
 * starts a coroutine that waits 0.3 seconds and then changes the current language only if the
 * toggle is still on and the chosen language exists.
 */
using I2.Loc;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.UI
{
    public class LanguageButton : SerializedMonoBehaviour
    {
        public ToggleExtended toggle;

        [ValueDropdown("AvailableLanguages")]
        public string Language;

        /// <summary>
        /// Fills the inspector dropdown for Language with every language name the localization
        /// manager reports.
        /// </summary>
        private ValueDropdownList<string> AvailableLanguages()
        {
            ValueDropdownList<string> list = new ValueDropdownList<string>();
            list.AddRange(LocalizationManager.GetAllLanguages(true).ConvertAll(l => new ValueDropdownItem<string>(l, l)));

            return list;
        }

        public void OnValueChanged()
        {
            StartCoroutine(ChangeLanguageAsync());
        }

        IEnumerator ChangeLanguageAsync()
        {
            yield return new WaitForSeconds(0.3f);

            // Because the toggle is checked after the delay, turning it off within 0.3 seconds
            // cancels the change.
            if (toggle.isOn && LocalizationManager.HasLanguage(Language))
                LocalizationManager.CurrentLanguage = Language;
        }
    }
}
