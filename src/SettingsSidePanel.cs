/*
 * Settings panel that copies persisted settings into its sliders and toggles, and copies them back
 * on save. On save, it reports each changed value to analytics before overwriting the stored
 * value. Each mute toggle and its volume slider are kept in agreement, and the last audible volume
 * is remembered so unmuting restores it. Exiting the game first waits for the side panel to finish
 * collapsing. Other buttons open credits, support, privacy and social links.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Manager;
using Assets.Code.UI;
using Assets.Code.View;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SettingsSidePanel : SidePanel
{
	[System.Serializable]
	public class UISettingsPanel
	{
		public TMPro.TextMeshProUGUI Version;
		public ToggleExtended MusicToggle;
		public ToggleExtended SoundFXToggle;
		public Slider SoundFXSlider;
		public Slider MusicSlider;
		public RectTransform InGameFrame;
		public RectTransform CreditNotificationFrame;
		public List<LanguageButton> LanguageButtons;
		public ToggleExtended NotificationToggle;
	}

	public UISettingsPanel uiSettings;
	public string SupportURL;
	public string PrivacyPolicyURL;
	public string FacebookURL;
	public string InstagramURL;
	public string YoutubeURL;
	public string TwitterURL;

	/// <summary>
	/// Last nonzero slider value, restored when the toggle is turned back on; zero means nothing
	/// recorded yet, and the toggle then uses 0.5.
	/// </summary>
	private float _previousSoundFXVolume = 0f;
	private float _previousMusicVolume = 0f;

	private void OnEnable()
	{
		uiSettings.Version.text = "v" + Application.version;
	}

	public void Refresh()
	{
		// Each frame depends on its own scene, so both can be visible if both scenes are loaded at
		// once.
		uiSettings.InGameFrame.gameObject.SetActive(Tools.IsSceneLoaded(GameView.SceneName));
		uiSettings.CreditNotificationFrame.gameObject.SetActive(Tools.IsSceneLoaded(MainMenuView.SceneName));
	}

	public void LoadSettings()
	{
		uiSettings.SoundFXSlider.value = PersistenceManager.Persistence.Settings.SoundFXVolume;
		uiSettings.MusicSlider.value = PersistenceManager.Persistence.Settings.MusicVolume;
		uiSettings.NotificationToggle.SetToggleStateWithoutEvent(PersistenceManager.Persistence.Settings.IsNotificationsEnabled);

		string language = PersistenceManager.Persistence.Settings.Language;
		// An empty stored language falls back to the localization system's current language.
		if (string.IsNullOrEmpty(language))
		{
			language = LocalizationManager.CurrentLanguage;
		}
		Debug.Log("Current language : " + language);
		LanguageButton languageButton = uiSettings.LanguageButtons.Find(lb => lb.Language == language);
		// With no matching button, the first one is selected, so the list must hold at least one
		// button.
		if (languageButton == null) { languageButton = uiSettings.LanguageButtons[0]; }
		languageButton.toggle.SetToggleStateWithoutEvent(true);

		// A stored volume of exactly zero shows the toggle as off.
		uiSettings.SoundFXToggle.SetToggleStateWithoutEvent(PersistenceManager.Persistence.Settings.SoundFXVolume > 0f);
		uiSettings.MusicToggle.SetToggleStateWithoutEvent(PersistenceManager.Persistence.Settings.MusicVolume > 0f);
	}

	public void SaveSettings()
	{
		// Analytics are sent only for values that differ, with volumes reported as truncated
		// percentages, e.g. 0.457 becomes 45.
		if (PersistenceManager.Persistence.Settings.SoundFXVolume != uiSettings.SoundFXSlider.value)
		{
			AnalyticsManager.Instance.SettingsChange("SoundFXVolume", (int)(PersistenceManager.Persistence.Settings.SoundFXVolume * 100f), (int)(uiSettings.SoundFXSlider.value * 100f));
		}
		if (PersistenceManager.Persistence.Settings.MusicVolume != uiSettings.MusicSlider.value)
		{
			AnalyticsManager.Instance.SettingsChange("MusicVolume", (int)(PersistenceManager.Persistence.Settings.MusicVolume * 100f), (int)(uiSettings.MusicSlider.value * 100f));
		}
		if (PersistenceManager.Persistence.Settings.IsNotificationsEnabled != uiSettings.NotificationToggle.isOn)
		{
			AnalyticsManager.Instance.SettingsChange("IsNotificationsEnabled", PersistenceManager.Persistence.Settings.IsNotificationsEnabled, uiSettings.NotificationToggle.isOn);
		}
		// The language is compared against the localization system rather than any control, so
		// whatever language is current at save time gets stored.
		if (PersistenceManager.Persistence.Settings.Language != LocalizationManager.CurrentLanguage)
		{
			AnalyticsManager.Instance.SettingsChange("Language", PersistenceManager.Persistence.Settings.Language, LocalizationManager.CurrentLanguage);
		}

		// These writes must come after the comparisons above, since afterward stored and control
		// values always match.
		PersistenceManager.Persistence.Settings.SoundFXVolume = uiSettings.SoundFXSlider.value;
		PersistenceManager.Persistence.Settings.MusicVolume = uiSettings.MusicSlider.value;
		PersistenceManager.Persistence.Settings.IsNotificationsEnabled = uiSettings.NotificationToggle.isOn;
		PersistenceManager.Persistence.Settings.Language = LocalizationManager.CurrentLanguage;
		PersistenceManager.Persistence.SaveSettings();
	}

	public void ToggleSoundFX()
	{
		// Only the slider is changed here; the volume itself reaches SoundManager in
		// SoundFXVolumeChanged.
		if (uiSettings.SoundFXToggle.isOn)
		{
			if (_previousSoundFXVolume == 0f)
			{
				_previousSoundFXVolume = 0.5f;
			}
			uiSettings.SoundFXSlider.value = _previousSoundFXVolume;
		}
		else
		{
			uiSettings.SoundFXSlider.value = 0f;
		}
	}

	public void SoundFXVolumeChanged(float value)
	{
		if (value > 0f)
		{
			// Zero is not recorded, so muting keeps the last audible level: slide to 0.7, then to
			// 0, then toggle on, and 0.7 comes back.
			_previousSoundFXVolume = value;
		}
		// Reads the slider rather than the argument, and sets the toggle without its event so
		// ToggleSoundFX is not re-entered.
		uiSettings.SoundFXToggle.SetToggleStateWithoutEvent(uiSettings.SoundFXSlider.value > 0f);
		SoundManager.Instance.SetSoundFXVolume(uiSettings.SoundFXSlider.value);
	}

	/// <summary>
	/// Same scheme as ToggleSoundFX, using the music slider and its own remembered volume.
	/// </summary>
	public void ToggleMusic()
	{
		if (uiSettings.MusicToggle.isOn)
		{
			if (_previousMusicVolume == 0f)
			{
				_previousMusicVolume = 0.5f;
			}
			uiSettings.MusicSlider.value = _previousMusicVolume;
		}
		else
		{
			uiSettings.MusicSlider.value = 0f;
		}
	}

	public void MusicVolumeChanged(float value)
	{
		if (value > 0f)
		{
			_previousMusicVolume = value;
		}
		uiSettings.MusicToggle.SetToggleStateWithoutEvent(uiSettings.MusicSlider.value > 0f);
		SoundManager.Instance.SetMusicVolume(uiSettings.MusicSlider.value);
	}

	public void ExitGame()
	{
		StartCoroutine(ExitGameAsync());
	}

	IEnumerator ExitGameAsync()
	{
		// Leaving only after the collapse finishes lets the close animation and its analytics run
		// first.
		yield return SidePanelView.Instance.CollapseAsync();
		Assets.Code.Manager.GameplayManager.GameplayLogic.LeaveGame();
	}

	public void ShowCredits()
	{
		LoadingView.Instance.LoadScreen(CreditsView.SceneName, false, false);
	}

	public void ShowSupport()
	{
		Application.OpenURL(SupportURL);
		// Only the support link is reported to analytics.
		AnalyticsManager.Instance.CustomerSupportDisplayed();
	}

	public void ShowPrivacyPolicy()
	{
		Application.OpenURL(PrivacyPolicyURL);
	}

	public void ShowFacebook()
	{
		Application.OpenURL(FacebookURL);
	}
	public void ShowInstagram()
	{
		Application.OpenURL(InstagramURL);
	}

	public void ShowYoutube()
	{
		Application.OpenURL(YoutubeURL);
	}

	public void ShowTwitter()
	{
		Application.OpenURL(TwitterURL);
	}

}
