/*
 * Base for content shown inside the side panel. Show activates the panel, brings it to the front,
 * fades it in only if the drawer is already open, and raises OnExpand. Hide just raises OnCollapse
 * when asked and leaves the object active.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Sirenix.OdinInspector;

public class SidePanel : MonoBehaviour
{
	[System.Serializable]
	public class UI
	{
		public RectTransform RectTransform;
		public CanvasGroup CanvasGroup;
	}
	public UI ui;

	[DrawWithUnity]
	public UnityEvent OnExpand;
	[DrawWithUnity]
	public UnityEvent OnCollapse;

	public void Show()
	{
		ui.RectTransform.gameObject.SetActive(true);
		ui.RectTransform.SetAsLastSibling();
		if (SidePanelView.Instance.Expansion == Expansion.Expanded)
		{
			ui.CanvasGroup.alpha = 0f;
			ui.CanvasGroup.DOFade(1f, 0.3f);
		}
		OnExpand?.Invoke();
	}

	public void Hide(bool invokeCallback)
	{
		if (invokeCallback)
		{
			OnCollapse?.Invoke();
		}
	}
}
