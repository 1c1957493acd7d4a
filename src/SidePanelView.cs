/*
 * Singleton side drawer with two separate states. Visibility slides the whole panel onto or off
 * the screen, and Expansion opens or closes it to show the current SideTab's content. At most one
 * tab is current; expanding another swaps their animations. On every scene load it chooses the
 * available tabs from the loaded scenes and snaps closed. It then hides in the credits scene and
 * shows otherwise. Coroutines return early in transitional states so animations do not overlap.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.UI;
using Assets.Code.View;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RentaBex.AccountManagement.Samples.Views;

public class SidePanelView : SerializedMonoBehaviour
{
	public Visibility Visibility = Visibility.Visible;
	public Expansion Expansion = Expansion.Expanded;

	[System.Serializable]
	public class UI
	{
		[Title("Misc")]
		public RectTransform RectTransform;
		public CanvasGroup ModalCanvasGroup;
		[Title("Tabs")]
		public List<SideTab> SideTabs;
		public SideTab ProfileTab;
		public SideTab SettingsTab;
		public SideTab RulesTab;
		public SideTab LobbyTab;
		public SideTab ChatTab;
		public SideTab CrossPromoTab;
	}
	public UI ui;

	public static SidePanelView Instance;

	Vector2 _initialPosition;
	public SideTab CurrentSideTab = null;

	void OnEnable()
	{
		// A copy arriving with a later scene removes itself. The kept instance survives loads
		// through its parent, which therefore must exist.
		if (Instance != null && Instance != this)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(transform.parent.gameObject);

			SceneManager.sceneLoaded += SceneManager_sceneLoaded;
		}

		// Recorded on each enable as the base for the show and hide slide offsets.
		_initialPosition = ui.RectTransform.anchoredPosition;
	}

	void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
	{
		bool isInMenu = Tools.IsSceneLoaded(MainMenuView.SceneName);
		bool isInGame = Tools.IsSceneLoaded(GameView.SceneName);

		// Lobby and chat need the saloon scene plus the persisted flag; the lobby is also hidden
		// while the game scene is loaded.
		bool ShowOnlineSaloon = Tools.IsSceneLoaded(SaloonView.SceneName) && PersistenceManager.Persistence.ShowOnlineSaloon;
		bool isInCreditView = Tools.IsSceneLoaded(CreditsView.SceneName);
		Instance.ui.LobbyTab.gameObject.SetActive(ShowOnlineSaloon && !isInGame);
		Instance.ui.ChatTab.gameObject.SetActive(ShowOnlineSaloon);
		Instance.ui.ProfileTab.gameObject.SetActive(isInMenu);
		Instance.ui.CrossPromoTab.gameObject.SetActive(isInMenu);
		Instance.ui.SettingsTab.gameObject.SetActive(true);
		Instance.ui.RulesTab.gameObject.SetActive(true);

		CollapseImmediate();

		if (isInCreditView)
		{
			Hide();
		}
		else
		{
			// Show returns at once when already Visible, so most loads only apply the collapse
			// above.
			Show(0f);
		}
	}

	public void Update()
	{
		// Escape is ignored while opening or closing.
		if (Input.GetKeyUp(KeyCode.Escape) && Expansion == Expansion.Expanded)
		{
			Collapse();
		}
	}

	public void Expand(SideTab sideTabToExpand)
	{
		StartCoroutine(ExpandAsync(sideTabToExpand));
	}

	public IEnumerator ExpandAsync(SideTab sideTabToExpand)
	{
		if (Visibility != Visibility.Visible)
		{
			yield break;
		}

		// Re-requesting the current tab does nothing; SideTab.Toggle sends that case to Collapse
		// instead.
		if (CurrentSideTab == sideTabToExpand)
		{
			yield break;
		}

		CurrentSideTab?.CollapseAnim();
		sideTabToExpand.ExpandAnim();
		CurrentSideTab = sideTabToExpand;

		// When already open, only the tab animations swap; the modal fade and slide-in run just
		// from a closed state.
		if (Expansion != Expansion.Expanded)
		{
            Expansion = Expansion.Expanding;

			ui.ModalCanvasGroup.gameObject.SetActive(true);
			ui.ModalCanvasGroup.alpha = 0f;
			ui.ModalCanvasGroup.DOFade(1f, 0.2f);

            SoundManager.Instance.PlayPanelOpen();

            // Open sits at x = 0 and closed at x = panel width, e.g. 600 for a 600-wide panel.
            // Expanding blocks SideTab.Toggle until this tween ends.
            yield return ui.RectTransform.DOAnchorPosX(0f, 0.5f).SetEase(Ease.OutCubic).WaitForCompletion();

			Expansion = Expansion.Expanded;
		}

		sideTabToExpand.SendAnalyticsScreenDisplay();
	}

	public void Collapse()
	{
		StartCoroutine(CollapseAsync());
	}

	public IEnumerator CollapseAsync()
	{
		// Calls made while opening are dropped rather than queued.
		if (Expansion != Expansion.Expanded)
		{
			yield break;
		}

		CurrentSideTab?.CollapseAnim();

		Expansion = Expansion.Collapsing;
		CurrentSideTab = null;

		ui.ModalCanvasGroup.DOFade(0f, 0.2f);

        SoundManager.Instance.PlayPanelClose();

        yield return ui.RectTransform.DOAnchorPosX(ui.RectTransform.sizeDelta.x, 0.5f).SetEase(Ease.OutCubic).WaitForCompletion();

		Expansion = Expansion.Collapsed;
		ui.ModalCanvasGroup.gameObject.SetActive(false);

		// Waits one frame after closing before analytics reports the previous view again.
		yield return null;
		AnalyticsManager.Instance.ScreenDisplayLastView();
	}

	public void CollapseImmediate()
	{
		Expansion = Expansion.Collapsed;
		CurrentSideTab = null;

		ui.ModalCanvasGroup.alpha = 0f;
		ui.ModalCanvasGroup.gameObject.SetActive(false);

		ui.RectTransform.anchoredPosition = new Vector2(ui.RectTransform.sizeDelta.x, 0f);
		ui.SideTabs.ForEach(st => st.CollapseImmediate());
	}

	public void ShowAccountManagementView()
	{
		AccountManagementView.Instance.ShowAccountManagement();
	}

	public void Show(float duration = 0.3f)
	{
		StartCoroutine(ShowAsync(duration));
	}

	public void Hide()
	{
		StartCoroutine(HideAsync());
	}

	public IEnumerator HideAsync()
	{
		if (Visibility == Visibility.Hiding || Visibility == Visibility.Hidden)
		{
			yield break;
		}

		Visibility = Visibility.Hiding;
		// The panel must be closed before it slides away. Killing tweens and snapping to the
		// recorded position keeps a half-finished slide from interfering.
		yield return CollapseAsync();
		ui.RectTransform.DOKill();

		ui.RectTransform.anchoredPosition = _initialPosition;
		// Hidden rests 216 units past the closed position, e.g. 816 for a 600-wide panel.
		yield return ui.RectTransform.DOAnchorPosX(ui.RectTransform.sizeDelta.x + 216f, 0.3f).SetEase(Ease.OutCubic).WaitForCompletion();

		Visibility = Visibility.Hidden;
	}

	public void HideImmediate()
	{
		CollapseImmediate();
		// A zero-duration tween rather than a direct assignment; Visibility becomes Hidden without
		// waiting for it.
		ui.RectTransform.DOAnchorPosX(ui.RectTransform.sizeDelta.x + 216f, 0f);
		Visibility = Visibility.Hidden;
	}

	public IEnumerator ShowAsync(float duration = 0.3f)
	{
		if (Visibility == Visibility.Showing || Visibility == Visibility.Visible)
		{
			yield break;
		}

		Visibility = Visibility.Showing;
		ui.RectTransform.DOKill();

		// Showing starts 216 units right of the recorded position and ends at x = width, the
		// closed position, so a visible panel is not yet open.
		ui.RectTransform.anchoredPosition = _initialPosition + new Vector2(216f, 0f);
		yield return ui.RectTransform.DOAnchorPosX(ui.RectTransform.sizeDelta.x, duration).SetEase(Ease.OutCubic).WaitForCompletion();

		Visibility = Visibility.Visible;
	}

	public void OnDisable()
	{
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}
}
