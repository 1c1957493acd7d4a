/*
 * Animates out-of-game panels linked as a chain. ShowNextPanel slides the current panel left while
 * fading it out and slides the next panel in from the right; ShowPrevious does the mirror.
 * Visibility gates navigation, so only a fully Visible panel can start a transition. Showing a
 * panel activates its GameObject and calls Init, which reports a screen display to analytics.
 * Hides run as coroutines through CoroutineManager and deactivate the GameObject once the fade
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Manager;
using Assets.Code.View;
using RentaBex.Common.Plugin.Manager.Coroutine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;

public class PanelOutGame : UIBehaviour, IAnalyticsView {

	[Title("UI")]
	public RectTransform RectTransform;
	public CanvasGroup CanvasGroup;
	public Visibility Visibility;

	[Title("Navigation")]
	public PanelOutGame PanelPrevious;
	public PanelOutGame PanelNext;

    /// <summary>
    /// Has no value unless a subclass overrides the getter.
    /// </summary>
    public virtual string ViewName { get; }

    /// <summary>
    /// Shared by every show and hide: each tween lasts 0.5 s, and panels slide 400 units
    /// horizontally.
    /// </summary>
    private float _duration = 0.5f;
	private float _xDelta = 400;
	private Vector2 _initialPosition = Vector2.zero;


	protected void Reset()
    {
		RectTransform = GetComponent<RectTransform>();
		CanvasGroup = GetComponent<CanvasGroup>();
	}

	public virtual void Init()
    {
        SendAnalyticsScreenDisplay();
    }

	// Generic methods
	public virtual void ShowPrevious()
	{
		if(Visibility != Visibility.Visible)
			return;
		
		AnimHideNext();
		PanelPrevious?.AnimShowPrevious();
	}

	public virtual void ShowNext()
	{
		ShowNextPanel(PanelNext);
	}

	public void ShowNextPanel(PanelOutGame nextPanel)
	{
		if(Visibility != Visibility.Visible)
			return;
		
		AnimHidePrevious();
		if(nextPanel != null)
		{
			// Links back to this panel, so ShowPrevious on the next panel returns here whatever
			// PanelPrevious held before.
			nextPanel.PanelPrevious = this;
			nextPanel.AnimShowNext();
		}
	}

	public virtual void AnimShowNext()
	{
		Visibility = Visibility.Showing;

		// Set the initial position only once
		if(_initialPosition == Vector2.zero) {
			_initialPosition = RectTransform.anchoredPosition;
		}

		// Stops any fade still running on the canvas group before restarting from alpha 0.
		CanvasGroup.DOKill();
		CanvasGroup.alpha = 0;
		CanvasGroup
			.DOFade(1, _duration)
			.OnComplete(() =>
			 {
			 	Visibility = Visibility.Visible;
			 });

		// Places the panel _xDelta to the right of its rest position and slides it back; with rest
		// x = 0 it starts at 400 and ends at 0 after 0.5 s.
		RectTransform.anchoredPosition = _initialPosition + new Vector2(_xDelta, 0);
		RectTransform.DOAnchorPos(RectTransform.anchoredPosition - new Vector2(_xDelta, 0), _duration);

		gameObject.SetActive(true);

		Init();
	}

	public virtual void AnimShowPrevious()
	{
		Visibility = Visibility.Showing;

		// Set the initial position only once
		if(_initialPosition == Vector2.zero) {
			_initialPosition = RectTransform.anchoredPosition;
		}

		CanvasGroup.DOKill();
		CanvasGroup.alpha = 0;

		CanvasGroup
			.DOFade(1, _duration)
			.OnComplete(() =>
			 {
			 	Visibility = Visibility.Visible;
			 });

		// Mirror of AnimShowNext: starts _xDelta to the left and slides right to the rest
		// position.
		RectTransform.anchoredPosition = _initialPosition - new Vector2(_xDelta, 0);
		RectTransform.DOAnchorPos(RectTransform.anchoredPosition + new Vector2(_xDelta, 0), _duration);

		gameObject.SetActive(true);

		Init();
	}

    public virtual void AnimHidePrevious()
	{
		// A panel that is not active in the hierarchy gets no hide animation, so hiding it again
		// does nothing.
		if(gameObject.activeInHierarchy)
			CoroutineManager.StartCoroutine(AnimHidePreviousAsync());
	}

	public IEnumerator AnimHidePreviousAsync()
	{
		Visibility = Visibility.Hiding;

		CanvasGroup.DOKill();
		RectTransform.DOAnchorPos(RectTransform.anchoredPosition - new Vector2(_xDelta, 0), _duration);
		// Waits only on the fade; the slide uses the same duration, so both finish before the
		// object is deactivated.
		yield return CanvasGroup.DOFade(0, _duration).WaitForCompletion();

		Visibility = Visibility.Hidden;
		gameObject.SetActive(false);
	}

    public virtual void AnimHideNext()
	{
		if(gameObject.activeInHierarchy)
			CoroutineManager.StartCoroutine(AnimHideNextAsync());
	}

	public IEnumerator AnimHideNextAsync()
	{
		Visibility = Visibility.Hiding;

		CanvasGroup.DOKill();
		RectTransform.DOAnchorPos(RectTransform.anchoredPosition + new Vector2(_xDelta, 0), _duration);
		yield return CanvasGroup.DOFade(0, _duration).WaitForCompletion();

		Visibility = Visibility.Hidden;
		gameObject?.SetActive(false);
	}

    public void SendAnalyticsScreenDisplay()
    {
        AnalyticsManager.Instance.ScreenDisplay(this);
    }

    public bool IsView { get; } = true;
}
