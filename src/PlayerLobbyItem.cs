/*
 * A lobby player row that grows in and shrinks out by tweening its layout element's preferred
 * size. Show and Hide act only when IsVisible actually changes, so repeated calls do nothing. Once
 * the hide tween completes, the row is deactivated and the saloon's local create-game panel
 * refreshes its player slots and button states.
 */
using Assets.Code.Manager;
using Assets.Code.View;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLobbyItem : MonoBehaviour {
  [Serializable]
  public class UI {
    public RectTransform RectTransform;
    public Image Cartouche;
    public Image AvatarIcon;
    public TextMeshProUGUI PlayerName;
    public LayoutElement LayoutElement;
  }

  public bool IsVisible = false;
  public UI ui;
  public com.zenmerix.IPlayer Player;

  private void Reset() {
    this.ui.RectTransform = this.transform as RectTransform;
  }

  public void Refresh() {
    // Counts active siblings before this row, so the first active row gets color 0, the second
    // color 1 and so on alternately.
    var index = ((RectTransform)transform.parent).CountActiveChildrenBefore(this.transform) % 2;
    this.ui.Cartouche.color = LobbyResourceManager.Instance.CartoucheColors[(index % 2)];
  }

  public void Show() {
    if (!this.IsVisible) {
      this.IsVisible = true;
      this.gameObject.SetActive(true);
      // Starts from zero height so the tween visibly opens the row to 124.
      this.ui.LayoutElement.preferredHeight = 0.0f;
      this.ui.LayoutElement.DOPreferredSize(new Vector2(617, 124), 0.5f);
      this.Refresh();
    }
  }

  public void Hide() {
    if (this.IsVisible) {
      this.IsVisible = false;
      this.ui.LayoutElement.DOPreferredSize(Vector2.zero, 0.5f).OnComplete(() => {
        this.Deactivate();
        SaloonView.Instance.ui.LocalCreateGamePanel.uiPanel.PlayerSlotUICache.ForEach(ps => ps.Refresh(false));
        SaloonView.Instance.ui.LocalCreateGamePanel.RefreshButtonsState();
      });
    }
  }

  public void Deactivate() {
    this.gameObject.SetActive(false);
    this.IsVisible = false;
  }
}
