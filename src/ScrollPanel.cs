/*
 * Fades top and bottom shadows over a ScrollRect according to how far the content is scrolled from
 * each end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (ScrollRect))]
public class ScrollPanel : MonoBehaviour
{
	[Serializable]
	public class UI
	{
		public Image TopShadow;
		public Image BottomShadow;
		public ScrollRect ScrollRect;
	}

	public UI ui;

	private void Awake() 
	{
		ui.ScrollRect.onValueChanged.AddListener(ScrollRect_OnValueChanged);
	}

	public void ScrollRect_OnValueChanged(Vector2 value)
	{
		// Distance in units at which a shadow is fully opaque; content scrolled 10 units gives top
		// alpha 0.5, and 20 or more gives 1.
		float shadowMaxOpacity = 20;
		float offsetFromTop = ui.ScrollRect.content.anchoredPosition.y;
		// Scroll distance still left below the view: content height minus viewport height minus
		// the current offset.
		float offsetFromBottom = ui.ScrollRect.content.rect.height - ui.ScrollRect.viewport.rect.height - ui.ScrollRect.content.anchoredPosition.y;
		
		if(ui.TopShadow != null)
			ui.TopShadow.color = new Color(1, 1, 1, Mathf.Clamp01(offsetFromTop / shadowMaxOpacity));
		if(ui.BottomShadow != null)
			ui.BottomShadow.color = new Color(1, 1, 1, Mathf.Clamp01(offsetFromBottom / shadowMaxOpacity));
	}
}
