/*
 * A persistent loading screen that fades to black, optionally shows a door with its own ambient
 * lighting, loads a scene asynchronously and fades back out. Init loads the loading scene
 * additively only while no instance is recorded. OnEnable records the instance and keeps the
 * parent alive across loads. Start adds the start animation scene when the loading scene was
 * launched on its own. Other code goes through LoadScreen, which runs LoadScreenAsync as a
 * coroutine on this object, so the object must stay active until the sequence ends.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingView : MonoBehaviour {
    [System.Serializable]
    public class UI {
        public Camera CameraLoading;
        public Transform Door;
        public CanvasGroup CanvasGroup;
        public Image Background;
        public LoadingBarrel LoadingBarrel;
    }

    public static string SceneName => "3_Loading";
    public float BlackScreenDuration = 0.5f;
    public float DoorMinimalDuration = 2f;
    public UI ui = null;
    public Color SkyColor;
    public Color EquatorColor;
    public Color GroundColor;

    private static LoadingView _instance;
    public static LoadingView Instance => _instance;

    public static void Init() {
        if (_instance == null) {
            SceneManager.LoadScene(SceneName, LoadSceneMode.Additive);
        }
    }

    private void OnEnable() {
        // The parent, not just this object, is kept so the loading camera and canvas survive the
        // Single-mode loads issued by LoadScreenAsync.
        DontDestroyOnLoad(this.transform.parent);
        _instance = this;
    }

    private void Start() {
        StartCoroutine(this.Loading());
    }

    private IEnumerator Loading() {
        // True only when this loading scene is the sole scene loaded; the start animation is then
        // loaded additively beside it instead of replacing it.
        if (SceneManager.sceneCount == 1) {
            yield return this.LoadScreenAsync(StartAnimationView.SceneName, false, true);
        }
    }

    public void LoadScreen(string screenName, bool showDoor = false, bool additive = false) {
        StartCoroutine(this.LoadScreenAsync(screenName, showDoor, additive));
    }

    private IEnumerator LoadScreenAsync(string screenName, bool showDoor = false, bool additive = false) {
        ui.CameraLoading.gameObject.SetActive(true);
        ui.CanvasGroup.gameObject.SetActive(true);
        ui.LoadingBarrel.Show(0.0f);
        // The black canvas must reach full opacity before lighting, the door or the scene change
        // underneath it.
        yield return ui.CanvasGroup.DOFade(1, BlackScreenDuration).WaitForCompletion();

        // The door path swaps ambient colors and reveals the door by fading the background out,
        // waiting a physics step on either side.
        if (showDoor) {
            RenderSettings.ambientSkyColor = SkyColor;
            RenderSettings.ambientEquatorColor = EquatorColor;
            RenderSettings.ambientGroundColor = GroundColor;
            yield return new WaitForFixedUpdate();
            ui.Door.gameObject.SetActive(true);
            yield return ui.Background.DOFade(0, BlackScreenDuration).WaitForCompletion();
            yield return new WaitForFixedUpdate();
        }

        // Taken before the load begins so the door wait below counts the load time toward
        // DoorMinimalDuration.
        float loadingStartTime = Time.time;

        AsyncOperation loadingOperation = SceneManager.LoadSceneAsync(screenName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);

        yield return loadingOperation;
        if (showDoor) {
            // Pads the door display to the minimum; e.g. a 2 second minimum and a 0.5 second load
            // wait 1.5 seconds, while a 3 second load waits 0.
            yield return new WaitForSeconds(Mathf.Max(0, DoorMinimalDuration - (Time.time - loadingStartTime)));
            yield return ui.Background.DOFade(1, BlackScreenDuration).WaitForCompletion();
            ui.Door.gameObject.SetActive(false);
        }

        // Fade-out order matters: the canvas and barrel are hidden before their objects and the
        // loading camera are deactivated.
        yield return ui.CanvasGroup.DOFade(0, BlackScreenDuration).WaitForCompletion();
        yield return ui.LoadingBarrel.Hide();
        ui.CanvasGroup.gameObject.SetActive(false);
        ui.CameraLoading.gameObject.SetActive(false);
    }
}
