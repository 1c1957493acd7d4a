/*
 * Shows the popup as a coroutine step: Show clears and focuses the field, then yields a
 * YieldUserInteraction whose Return becomes Cancel on Close or Resume on Validate.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PasswordPopup : Popup
{
    [Serializable]
    public class UI
    {
        public TMP_InputField PasswordInputField;
    }

    public UI ui;

	private YieldUserInteraction _interaction;

	public IEnumerator<YieldUserInteraction> Show()
	{
		base.Show();
		ui.PasswordInputField.text = string.Empty;
		ui.PasswordInputField.ActivateInputField();

		_interaction = new YieldUserInteraction();
		yield return _interaction;
	}

	public void Close()
	{
		// Show must have run first, because _interaction is created there.
		_interaction.Return = YieldUserInteraction.UserInteractionType.Cancel;
		Hide();
	}

	public void Validate()
	{
		_interaction.Return = YieldUserInteraction.UserInteractionType.Resume;
		Hide();
	}
}
