/*
 * A toggle callback that resizes a player tab: selected gives the tab 115 and its avatar 101 in
 * height, unselected gives both 87.5, each over 0.3 seconds with an overshooting ease. Widths are
 * kept, but the avatar's target width is read from the tab's RectTransform rather than its own.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTabUI : MonoBehaviour {
    [Serializable]
    public class UI {
        public Image AvatarIcon;
        public Image PlayerRole;
        public Toggle Toggle;
        public RectTransform RectTransform;
    }
    public UI ui;

    public void OnValueChanged(bool isSelected) {
        if (isSelected) {
            ui.RectTransform
              .DOSizeDelta(new Vector2(ui.RectTransform.sizeDelta.x, 115), 0.3f)
              .SetEase(Ease.OutBack);
            ui.AvatarIcon.rectTransform
              .DOSizeDelta(new Vector2(ui.RectTransform.sizeDelta.x, 101), 0.3f)
              .SetEase(Ease.OutBack);
        }
        else {
            ui.RectTransform
              .DOSizeDelta(new Vector2(ui.RectTransform.sizeDelta.x, 87.5f), 0.3f)
              .SetEase(Ease.OutBack);
            ui.AvatarIcon.rectTransform
              .DOSizeDelta(new Vector2(ui.RectTransform.sizeDelta.x, 87.5f), 0.3f)
              .SetEase(Ease.OutBack);
        }
    }
}
