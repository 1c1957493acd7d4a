/*
 * Runs the intro scene in play mode. It loads persistence, spawns four random characters with
 * animator triggers, and parents three cards to their gun bones. It then applies stored volumes,
 * starts menu music and loads the main menu scene additively. The camera aims at a LookAt point
 * placed from gyro input, or from debug sliders, mapped into min and max ranges plus a random
 * shoulder drift. Because it executes in edit mode, inspector edits call ValueChanged, while Start
 * exits there.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Data;
using Assets.Code.Manager;
using Assets.Code.View;
using Assets.Code.View.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class StartAnimationView : SerializedMonoBehaviour
{
	[System.Serializable]
	public class UI
	{
		public Camera Camera;
		public Transform LookAt;
	}
	public UI ui;

	[Title("Gyro translation")]
	[MinMaxSlider(-3f, 3f, true)]
	[OnValueChanged("ValueChanged")]
	public Vector2 MinMaxHorizontal;
	[MinMaxSlider(-1f, 1f, true)]
	[OnValueChanged("ValueChanged")]
	public Vector2 MinMaxVertical;

	[Title("Shoulder Camera")]
	public bool UseShoulderCamera;
	[ShowIf("UseShoulderCamera", true)]
	public float ShoulderCameraAmplitude = 5f;
	[ShowIf("UseShoulderCamera", true)]
	public float ShoulderCameraSpeed = 0.01f;
	[ShowIf("UseShoulderCamera", true)]
	public Ease ShoulderCameraEase = Ease.InOutSine;

	[Title("Characters")]
	public RuntimeAnimatorController AnimatorController;
	public Transform[] CharacterAnchors;
	public string[] AnimationTriggers;
	public Transform[] Cards;

    [Title("Characters Datas")]
    public List<DataCharacter> DataCharacters = null;

    [Title("Debug")]
	[Range(-1f, 1f)]
	[OnValueChanged("ValueChanged")]
	public float DebugGyroHorizontal = 0f;
	[Range(-1f, 1f)]
	[OnValueChanged("ValueChanged")]
	public float DebugGyroVertical = 0f;

	Vector2 _vectorShoulderCamera = Vector2.zero;
	Vector2 _posGyro = Vector2.zero;

	public static string SceneName => "0_StartAnimation";

	void Start()
	{
		if (!Application.isPlaying)
			return;

		// loading our persistence for language setting, so that instanciating the cards can be translated when done
		PersistenceManager.Init();

		// ShoulderCamera's tween is what calls ValueChanged repeatedly at runtime; without it, the
		// camera moves only on inspector edits.
		if (UseShoulderCamera)
		{
			StartCoroutine(ShoulderCamera());
		}

		StartCoroutine(Loading());

		InitCharacters();

		SetActiveScene();
		InitVolume();
		PlayMusic();

		if (SystemInfo.supportsGyroscope)
		{
			Input.gyro.enabled = true;
		}
	}

	/// <summary>
	/// To solve lighting issue with skyboxes in intro
	/// Related to Level manager
	/// </summary>
	void SetActiveScene()
	{
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(SceneName));
	}

	void InitCharacters()
	{
		// Indexes CharacterAnchors and AnimationTriggers 0 to 3, so each needs four entries;
		// DataCharacters loses one entry per pick.
		for (int i = 0; i < 4; i++)
		{
			DataCharacter dataCharacter = DataCharacters.FindRandomAndRemove();
			GameObject character = Instantiate(dataCharacter.Prefab, CharacterAnchors[i]);
			Animator animator = character.GetComponent<Animator>();
			character.AddComponent<ObjectAnimationEvent>();
			animator.runtimeAnimatorController = AnimatorController;
			animator.SetTrigger(AnimationTriggers[i]);
			Tools.ChangeLayerName(character.transform, "Characters");

			// Only characters 0 to 2 get a card, which needs a BoneGun child; a zeroed local
			// transform puts the card exactly on the bone.
			if (i <= 2)
			{
				Transform gun = character.transform.FindChildRecursively("BoneGun");
				Cards[i].SetParent(gun, false);

				Cards[i].localPosition = Vector3.zero;
				Cards[i].localScale = Vector3.one;
				Cards[i].localRotation = Quaternion.identity;
			}
		}
	}

	void InitVolume()
	{
		SoundManager.Instance.SetSoundFXVolume(PersistenceManager.Persistence.Settings.SoundFXVolume);
		SoundManager.Instance.SetMusicVolume(PersistenceManager.Persistence.Settings.MusicVolume);
	}

	void PlayMusic()
	{
		SoundManager.Instance.PlayMenuMusic();
	}

	void ValueChanged()
	{
		float ratioHorizontal = DebugGyroHorizontal;
		float ratioVertical = DebugGyroVertical;

		if (SystemInfo.supportsGyroscope)
		{
			// Unbiased rotation rate is summed into _posGyro on each call, clamped to ±90, then
			// scaled to -1..1, e.g. 45 becomes 0.5.
			_posGyro = new Vector2(
				Mathf.Clamp(_posGyro.x + Input.gyro.rotationRateUnbiased.y, -90f, 90f),
				Mathf.Clamp(_posGyro.y + Input.gyro.rotationRateUnbiased.x, -90f, 90f)
			);
			ratioHorizontal = _posGyro.x / 90;
			ratioVertical = _posGyro.y / 90f;

			if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			{
				// Holding the device in the opposite landscape flips both directions.
				ratioHorizontal = -ratioHorizontal;
				ratioVertical = -ratioVertical;
			}
		}

		// Horizontal is inverted: ratio 1 gives t 0, the minimum. Vertical ratio 0 gives the
		// midpoint, e.g. 0 for range (-1, 1).
		float x = Mathf.Lerp(MinMaxHorizontal.x, MinMaxHorizontal.y, (-ratioHorizontal + 1f) / 2f);
		float y = Mathf.Lerp(MinMaxVertical.x, MinMaxVertical.y, (ratioVertical + 1f) / 2f);
		Vector2 vectorAddedToCentered = _vectorShoulderCamera + new Vector2(x, y);

		// Velocity restarts at zero on each call, so SmoothDamp (0.1 s, max speed 5) always starts
		// from rest.
		Vector2 smoothVelocity = Vector2.zero;
		ui.LookAt.localPosition = Vector2.SmoothDamp(ui.LookAt.localPosition, vectorAddedToCentered, ref smoothVelocity, 0.1f, 5f, Time.deltaTime);
		ui.Camera.transform.LookAt(ui.LookAt);
	}

	IEnumerator ShoulderCamera()
	{
		while (true)
		{
			Vector2 target = new Vector2(
				Random.Range(-ShoulderCameraAmplitude, ShoulderCameraAmplitude),
				Random.Range(-ShoulderCameraAmplitude, ShoulderCameraAmplitude)
			);
			// Tweens the drift to a random point within ±amplitude over ShoulderCameraSpeed
			// seconds, re-aiming each step, and repeats until the coroutine stops.
			yield return DOTween.To(() => _vectorShoulderCamera, x =>
			{
				_vectorShoulderCamera = x;
				ValueChanged();
			}, target, ShoulderCameraSpeed).SetEase(ShoulderCameraEase).WaitForCompletion();
		}
	}

	IEnumerator Loading()
	{
		// With only the intro open, the loading scene is loaded as well.
		bool isFirstScene = SceneManager.sceneCount == 1;
		if (isFirstScene)
		{
			Tools.LoadSceneIfNotLoaded(LoadingView.SceneName);
		}

		if (!Tools.IsSceneLoaded(MainMenuView.SceneName))
		{
			yield return SceneManager.LoadSceneAsync(MainMenuView.SceneName, LoadSceneMode.Additive);

			// After a fresh load from another scene, the menu is initialised explicitly.
			if (!isFirstScene)
			{
				MainMenuView.Instance.OnLoad();
			}
		}

		yield return null;
	}
}
