/*
 * Tab button in the side drawer, optionally tied to a SidePanel. Toggle asks SidePanelView to open
 * this tab or close the drawer. An active tab widens by 300 units, and a tab without a panel can
 * only close the drawer.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Assets.Code.Manager;
using Assets.Code.View;
using DG.Tweening;
using Assets.Code.Data;

public class SideTab : MonoBehaviour, IAnalyticsView
{
	[System.Serializable]
	public class UI
	{
		public RectTransform RectTransform;
		public SidePanel SidePanel = null;
		public ButtonExtended Button = null;
		public Image Icon = null;
	}
	public UI ui;
	[SerializeField] string _viewName = string.Empty;

	Vector2 _initialSize;

	public string ViewName { get { return _viewName; } }

	public bool IsView { get; }

	void Start()
	{
		// Until Start runs this stays zero, and CollapseImmediate skips resizing.
		_initialSize = new Vector2(930.35f, 165.8f);
	}

	public void Toggle()
	{
		// Clicks during either transition are ignored.
		if (
			SidePanelView.Instance.Expansion == Expansion.Collapsing ||
			SidePanelView.Instance.Expansion == Expansion.Expanding)
		{
			return;
		}

		if (ui.SidePanel == null)
		{
			SidePanelView.Instance.Collapse();
		}
		else if (SidePanelView.Instance.CurrentSideTab == this)
		{
			SidePanelView.Instance.Collapse();
		}
		else
		{
			SidePanelView.Instance.Expand(this);
		}
	}

	public void ExpandAnim()
	{
		ui.SidePanel.Show();
		// Only when switching tabs in an open drawer; on first opening, Expansion is still
		// Collapsed here, so only the panel-open sound plays.
		if (SidePanelView.Instance.Expansion == Expansion.Expanded)
		{
            SoundManager.Instance.PlayTabOpen();
        }
		ui.RectTransform.DOKill();
		ui.RectTransform.DOSizeDelta(_initialSize + new Vector2(300f, 0f), 0.3f).SetEase(Ease.OutBack);
	}

	public void CollapseAnim()
	{
		if (ui.SidePanel == null)
		{
			return;
		}
		ui.SidePanel.Hide(true);
		ui.RectTransform.DOKill();
		ui.RectTransform.DOSizeDelta(_initialSize, 0.3f);
	}
  
	public void CollapseImmediate()
	{
		if (ui.SidePanel == null || _initialSize == Vector2.zero)
		{
			return;
		}

		ui.SidePanel.Hide(false);

		ui.RectTransform.DOKill();
		ui.RectTransform.sizeDelta = _initialSize;
	}

    public void SendAnalyticsScreenDisplay()
    {
        AnalyticsManager.Instance.ScreenDisplay(this);
    }
}
