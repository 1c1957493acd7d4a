/*
 * A tab toggle that grows to 360 by 100 when on and shrinks to 180 by 80 when off. It animates the
 * LayoutElement preferred size and the RectTransform size together so layout and rect agree, and
 * tints the first Target white or ColorDeselected. Awake fetches both components, subscribes to
 * changes and applies the current state instantly.
 */
using Assets.Code.Manager;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class TabUI : Toggle
{
    public UI ui;
    [System.Serializable]
    public class UI
    {
        public RectTransform RectTransform;
        public LayoutElement LayoutElement;
    }

    public Graphic[] Targets;
    public Color ColorDeselected;


    float _duration = 0.3f;

    protected override void Awake()
    {
        ui.LayoutElement = GetComponent<LayoutElement>();
        ui.RectTransform = transform as UnityEngine.RectTransform;
        onValueChanged.AddListener(OnToggleChanged);
        OnToggleChanged(isOn, true);
    }

    private void OnToggleChanged(bool isOn)
    {
        OnToggleChanged(isOn, false);
    }

    private void OnToggleChanged(bool isOn, bool instant)
    {
        if (isOn)
        {
            // Only growing uses OutBack, which overshoots the size slightly before settling;
            // Targets needs at least one element.
            ui.LayoutElement.DOPreferredSize(new Vector2(360f, 100f), instant ? 0f : _duration).SetEase(Ease.OutBack);
            ui.RectTransform.DOSizeDelta(new Vector2(360f, 100f), instant ? 0f : _duration).SetEase(Ease.OutBack);

            Targets[0].CrossFadeColor(Color.white, instant ? 0f : colors.fadeDuration, true, true);
        }
        else
        {
            ui.LayoutElement.DOPreferredSize(new Vector2(180f, 80f), instant ? 0f : _duration);
            ui.RectTransform.DOSizeDelta(new Vector2(180f, 80f), instant ? 0f : _duration);

            Targets[0].CrossFadeColor(ColorDeselected, instant ? 0f : colors.fadeDuration, true, true);
        }
    }
}
