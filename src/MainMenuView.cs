/*
 * Runs the main menu scene. Start sets up the screen, subscribes to account events and enables the
 * multiplayer button only when the server is connected and a player is persisted. The account
 * handlers keep the profile tab button, its avatar icon and the multiplayer button in step with
 * login state, and OnDestroy removes the same six subscriptions. OnLoad plays the intro: the
 * poster panel unrolls from zero height and the buttons grow and fade in one after another. The
 * Show methods set persisted flags for later scenes, then ask LoadingView to load the target
 * scene.
 */
using RentaBex.AccountManagement.Samples.Views;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Manager;
using RentaBex.WelviNor.Plugin.Utils;
using Assets.Code.Manager;
using Assets.Code.View;
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuView : MonoBehaviour, IAnalyticsView {
  [Serializable]
  public class UI {
    [TitleAttribute("Buttons")]
    public ButtonExtended SoloButton;
    public ButtonExtended MultiplayerButton;
    public ButtonExtended TutorialButton;
    public ButtonExtended ExitButton;
    public RectTransform Panel;
    public Image BottomPanel;
    public CanvasGroup PanelCanvasGroup;
  }

  public string ViewName { get; } = "MainMenuView";
  public bool IsView { get; set; } = true;

  [TitleAttribute("Misc")]
  public float WaitingBeforeMainMenuLoading = 1.5f;
  public UI ui;

  [TitleAttribute("Icon")]
  public Sprite DisconnectedAvatarIcon;

  public static string SceneName => "1_MainMenu";
  /// <summary>
  /// Set in OnEnable, so it refers to the most recently enabled menu view.
  /// </summary>
  public static MainMenuView Instance {get; private set;}

  #region AnalyticsView

  public void SendAnalyticsScreenDisplay() {
    AnalyticsManager.Instance.ScreenDisplay(this);
  }

  #endregion

  private void OnEnable() {
    Instance = this;
  }

  /// <summary>
  /// Start does not run the intro, so the panel keeps its authored size until something calls this.
  /// </summary>
  public void OnLoad() {
    StartCoroutine(this.MenuAnimation());
  }

  // Start is called before the first frame update
  void Start() {
    Screen.fullScreen = true;
    UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
    Application.targetFrameRate = 60;
    PersistenceManager.Init();
    AccountManagementView.Instance.AuthenticationStartEvent += AccountManagementView_AuthenticationStartEvent;
    AccountManagementView.Instance.AuthenticatedEvent += AccountManagementView_AuthenticatedEvent;
    AccountManagementView.Instance.DisconnectedEvent += AccountManagementView_DisconnectedEvent;
    AccountManagementView.Instance.AccountManagementStartedEvent += AccountManagementView_AccountManagementStartedEvent;
    AccountManagementView.Instance.AccountManagementEndedEvent += AccountManagementView_AccountManagementEndedEvent;
    AccountManagementView.Instance.AuthenticationErrorEvent += AccountManagementView_AuthenticationErrorEvent;

    // Both a live server connection and a persisted player are required; the authentication
    // handlers below change this state afterwards.
    this.ui.MultiplayerButton.interactable = NordadexNetManager.Instance.ServerConnection.IsConnected && PersistenceManager.Persistence.ConnectedPlayer != null;
    this.ui.ExitButton.gameObject.SetActive(false);
    this.Loading();
    this.SendAnalyticsScreenDisplay();
  }

  private void Loading() {
    // When the menu is the only loaded scene, the start animation and loading scenes are brought
    // in, which is what makes LoadingView.Instance available to the Show methods.
    if (SceneManager.sceneCount == 1) {
      Tools.LoadSceneIfNotLoaded(StartAnimationView.SceneName);
      Tools.LoadSceneIfNotLoaded(LoadingView.SceneName);
    }
  }

  private IEnumerator MenuAnimation() {
    bool continueLoop = true;
    float startTime = Time.time;
    // The authored height is saved before the panel collapses to zero so the unroll tween can
    // restore it.
    float initialPanelHeight = this.ui.Panel.sizeDelta.y;

    SidePanelView.Instance.HideImmediate();
    this.ui.Panel.sizeDelta = new Vector2(this.ui.Panel.sizeDelta.x, 0);

    while (continueLoop) {
      // Checked once per frame: the wait ends after WaitingBeforeMainMenuLoading seconds or on any
      // left mouse button release.
      if ((Time.time - startTime) >= WaitingBeforeMainMenuLoading || Input.GetMouseButtonUp(0)) {
        continueLoop = false;
      }
      yield return null;
    }
    SidePanelView.Instance.Show(2);
    List<ButtonExtended> buttons = new List<ButtonExtended> {
      this.ui.SoloButton,
      this.ui.MultiplayerButton,
      this.ui.TutorialButton,
      this.ui.ExitButton
    };
    this.ui.BottomPanel.gameObject.SetActive(true);

    foreach (ButtonExtended button in buttons) {
      // Each button is made transparent and 100 units wide so it can later grow back to its
      // InitialSizeDelta while fading in.
      button.DOFade(0.0f, 0, 0.0f);
      button.RectTransform.sizeDelta = new Vector2(100, button.RectTransform.sizeDelta.y);
    }

    this.ui.Panel.DOSizeDelta(new Vector2(this.ui.Panel.sizeDelta.x, initialPanelHeight), 1.5f);
    SoundManager.Instance.PlayUnrollingPoster();

    // The bottom panel collapses and fades over 0.2 seconds starting 1.1 seconds in, ending about
    // when the 1.5 second unroll does.
    float transitionDelay = 1.1f;
    this.ui.BottomPanel.rectTransform.DOSizeDelta(new Vector2(this.ui.BottomPanel.rectTransform.sizeDelta.x, 0), 0.2f).SetDelay(transitionDelay);
    this.ui.BottomPanel.DOFade(0, 0.2f).SetDelay(transitionDelay);

    // Buttons begin appearing 0.7 seconds into the unroll rather than after it.
    yield return new WaitForSeconds(0.7f);

    foreach (ButtonExtended button in buttons) {
      button.RectTransform.DOSizeDelta(button.InitialSizeDelta, 0.4f).SetEase(Ease.OutBack);
      button.DOFade(0, 1, 0.2f);
      // Staggers the buttons by 0.15 seconds, so the fourth starts 0.45 seconds after the first.
      yield return new WaitForSeconds(0.15f);
    }
  }

  /// <summary>
  /// The profile tab stays disabled while authentication runs; success, or an auto-login failure,
  /// re-enables it.
  /// </summary>
  private void AccountManagementView_AuthenticationStartEvent() {
    SidePanelView.Instance.ui.ProfileTab.ui.Button.interactable = false;
  }

  private void AccountManagementView_AuthenticationErrorEvent(string error, bool fromAutoLogin) {
    SidePanelView.Instance.ui.ProfileTab.ui.Icon.sprite = DisconnectedAvatarIcon;
    this.ui.MultiplayerButton.interactable = false;
    // Only a failed auto-login re-enables the profile button here; any other authentication error
    // leaves it as it was.
    if (fromAutoLogin)
      SidePanelView.Instance.ui.ProfileTab.ui.Button.interactable = true;
  }

  private void AccountManagementView_AccountManagementStartedEvent() {
    SidePanelView.Instance.ui.ProfileTab.ui.Button.interactable = false;
  }

  private void AccountManagementView_AccountManagementEndedEvent() {
    SidePanelView.Instance.ui.ProfileTab.ui.Button.interactable = true;
  }

  /// <summary>
  /// Success loads the player's avatar into the profile icon and makes multiplayer available.
  /// </summary>
  private void AccountManagementView_AuthenticatedEvent(com.zenmerix.Player player) {
    AvatarPortraitLoader.LoadPlayerAvatar(player, SidePanelView.Instance.ui.ProfileTab.ui.Icon);
    SidePanelView.Instance.ui.ProfileTab.ui.Button.interactable = true;
    this.ui.MultiplayerButton.interactable = true;
  }

  private void AccountManagementView_DisconnectedEvent() {
    SidePanelView.Instance.ui.ProfileTab.ui.Icon.sprite = DisconnectedAvatarIcon;
    this.ui.MultiplayerButton.interactable = false;
  }

  public void ShowSoloView() {
    PersistenceManager.Persistence.ShowOnlineSaloon = false;
    LoadingView.Instance.LoadScreen(SaloonView.SceneName);
  }

  public void ShowMultiplayerView() {
    // Uses the same condition as Start; without a connection or persisted player, account
    // management opens instead of a scene load.
    if (!NordadexNetManager.Instance.ServerConnection.IsConnected || PersistenceManager.Persistence.ConnectedPlayer == null) {
      AccountManagementView.Instance.ShowAccountManagement();
    }
    else {
      // This flag, cleared by the solo and tutorial paths, records whether online play was chosen.
      PersistenceManager.Persistence.ShowOnlineSaloon = true;
      LoadingView.Instance.LoadScreen(SaloonView.SceneName);
    }
  }

  public void ShowTutorialView() {
    PersistenceManager.Persistence.ShowOnlineSaloon = false;
    PersistenceManager.Persistence.GameType = GameType.Tutorial;
    // The tutorial is the only entry that loads with the door transition.
    LoadingView.Instance.LoadScreen(GameView.SceneName, true);
  }

  public void ExitGame() {
    Application.Quit();
  }

  /// <summary>
  /// Removes each handler added in Start so the shared account view no longer calls into this
  /// destroyed view.
  /// </summary>
  public void OnDestroy() {
    AccountManagementView.Instance.AuthenticationStartEvent -= AccountManagementView_AuthenticationStartEvent;
    AccountManagementView.Instance.AuthenticatedEvent -= AccountManagementView_AuthenticatedEvent;
    AccountManagementView.Instance.DisconnectedEvent -= AccountManagementView_DisconnectedEvent;
    AccountManagementView.Instance.AccountManagementStartedEvent -= AccountManagementView_AccountManagementStartedEvent;
    AccountManagementView.Instance.AccountManagementEndedEvent -= AccountManagementView_AccountManagementEndedEvent;
    AccountManagementView.Instance.AuthenticationErrorEvent -= AccountManagementView_AuthenticationErrorEvent;
  }
}
