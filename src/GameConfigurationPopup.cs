/*
 * Popup that edits a game's duration and password; the duration is chosen by a slider whose whole
 * values index DurationsInMinutes. Show yields a YieldUserInteraction, and Close and Validate set
 * its Return to Cancel or Resume and then hide the popup.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameConfigurationPopup : Popup
{
    #region  Inspector Variables

    public UI ui;
    public int[] DurationsInMinutes;  

    #endregion

    #region Private Variables

    YieldUserInteraction _interaction;

    #endregion

    #region MonoBehaviour Callbacks

    private void Start()
    {
        LocalizationManager.OnLocalizeEvent += LocalizationManager_OnLocalizeEvent;
    }

    private void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= LocalizationManager_OnLocalizeEvent;
    }
    #endregion

    private void LocalizationManager_OnLocalizeEvent()
    {
        OnGameDurationChange(0);
    }

    #region Interface Implementation
    public IEnumerator<YieldUserInteraction> Show(int duration, string password)
    {
        base.Show();

        // FindIndex gives -1 when duration is not in the array.
        var sliderIndex = Array.FindIndex(DurationsInMinutes, d => d == duration);

        ui.DurationSlider.value = sliderIndex;
        OnGameDurationChange(sliderIndex);
        ui.PasswordInputField.text = password;
        ui.PasswordInputField.ActivateInputField();

        _interaction = new YieldUserInteraction();
        yield return _interaction;
    }

    #endregion

    #region Inspector Callbacks
    /// <summary>
    /// Show must have run first, since _interaction is only created there.
    /// </summary>
    public void Close()
    {
        _interaction.Return = YieldUserInteraction.UserInteractionType.Cancel;
        Hide();
    }


    public void Validate()
    {
        _interaction.Return = YieldUserInteraction.UserInteractionType.Resume;
        Hide();
    }
    /// <summary>
    /// The value argument is ignored and the slider is read instead, so the localization handler
    /// can pass 0; with DurationsInMinutes {15, 30, 60} and the slider at 2, sixty minutes are
    /// formatted.
    /// </summary>
    public void OnGameDurationChange(float value)
    {
        var durationInMinutes = DurationsInMinutes[(int)ui.DurationSlider.value];
        ui.DurationValue.text = Tools.DurationFromMinutes(durationInMinutes);
    }

    #endregion

    [Serializable]
    public class UI
    {
        public TextMeshProUGUI DurationValue;
        public Slider DurationSlider;
        public TMP_InputField PasswordInputField;
    }

}
