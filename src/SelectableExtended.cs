/*
 * Adds press feedback to a selectable: on pointer down it plays a sound chosen by Type and
 * cross-fades the extra Targets to the pressed colour. When Animate is on, it also shrinks a
 * Button or widens a MainMenu item with DOTween, and pointer up reverses these animations. Awake
 * records the starting size and colours, and every state transition re-tints Targets white or to
 * the disabled colour.
 */
using System.Collections.Generic;
using Assets.Code.Manager;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectableExtended : Selectable
{
    public RectTransform RectTransform;
    /// <summary>
    /// Awake reads Targets.Length without a null check, so this array must be assigned, even if
    /// empty, before then.
    /// </summary>
    public Graphic[] Targets;
    public bool Animate = true;
    public ButtonType Type = ButtonType.Button;
    public enum ButtonType
    {
        Button = 1,
        Toggle = 2,
        MainMenu = 3
    }

    private float _durationDown = 0.1f;
    private float _durationUp = 0.3f;

    public bool ChangeColorOnPointerUp;

    private List<Color> _initialColors;
    /// <summary>
    /// The colour of targetGraphic captured at press and restored on release.
    /// </summary>
    private Color _initialColor;

    [HideInInspector]
    public Vector2 InitialSizeDelta;

    private void Reset()
    {
        RectTransform = GetComponent<RectTransform>();
    }

    public void SetRectTransform()
    {
        RectTransform = GetComponent<RectTransform>();
    }

    protected override void Awake()
    {
        SaveInitialValues();
        RefreshInteractable(true);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!IsInteractable())
            return;

        if (Type == ButtonType.Button)
        {
            SoundManager.Instance.PlayButtonClick();
        }
        else if (Type == ButtonType.Toggle)
        {
            SoundManager.Instance.PlayButtonToggle();
        }
        else if (Type == ButtonType.MainMenu)
        {
            SoundManager.Instance.PlayMainMenuButton();
        }

        for (int i = 0; i < Targets.Length; i++)
        {
            Targets[i].CrossFadeColor(colors.pressedColor, colors.fadeDuration, true, true);
        }

        if (Animate)
        {
            var self = (Selectable)this;
            if (Type == ButtonType.Button)
            {
                // Buttons shrink to 95 percent scale; the darkening below is skipped for
                // UnityEngine.UI.Button subclasses.
                self.transform.DOScale(0.95f, _durationDown).SetEase(Ease.OutCubic);
                if (!(self is Button))
                {
                    if (self.targetGraphic != null)
                    {
                        // The colour is captured only while no tween runs on the graphic, so a
                        // quick second press does not store a half-darkened colour as the one to
                        // restore.
                        if (!DOTween.IsTweening(self.targetGraphic))
                        {
                            _initialColor = self.targetGraphic.color;

                            // Multiplying by 0.9 darkens each channel by 10 percent, turning (1,
                            // 0.5, 0.5) into (0.9, 0.45, 0.45); alpha is then put back, so only
                            // brightness changes.
                            Color toColor = self.targetGraphic.color * 0.9f;
                            toColor.a = _initialColor.a;
                            self.targetGraphic.DOColor(toColor, _durationDown);
                        }
                    }
                }
            }
            else if (Type == ButtonType.MainMenu)
            {
                RectTransform.DOSizeDelta(new Vector2(InitialSizeDelta.x + 100, InitialSizeDelta.y), _durationDown);
            }
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (!IsInteractable())
            return;

        // Only the Button type plays a release sound; toggles and main menu items stay silent on
        // release.
        if (Type == ButtonType.Button)
        {
            SoundManager.Instance.PlayButtonRelease();
        }

        if (ChangeColorOnPointerUp)
        {
            ChangeColorPointerUp();
        }

        if (Animate)
        {
            var self = (Selectable)this;
            if (Type == ButtonType.Button)
            {
                self.transform.DOScale(1f, _durationUp).SetEase(Ease.OutElastic);
                if (self.targetGraphic != null)
                {
                    self.targetGraphic.DOColor(_initialColor, _durationUp);
                }
            }
            else if (Type == ButtonType.MainMenu)
            {
                RectTransform.DOSizeDelta(InitialSizeDelta, _durationUp);
            }
        }
    }

    public void ChangeColorPointerUp()
    {
        for (int i = 0; i < Targets.Length; i++)
        {
            Targets[i].CrossFadeColor(Color.white, colors.fadeDuration, true, true);
        }
    }

    private void SaveInitialValues()
    {
        InitialSizeDelta = RectTransform.sizeDelta;

        _initialColors = new List<Color>();
        for (int i = 0; i < Targets.Length; i++)
        {
            _initialColors.Add(Targets[i].color);
        }
    }

    private void RefreshInteractable(bool instant)
    {
        if (Targets != null)
        {
            for (int i = 0; i < Targets.Length; i++)
            {
                // Instant transitions use a zero fade so the tint lands at once.
                Targets[i].CrossFadeColor(IsInteractable() ? Color.white : colors.disabledColor, instant ? 0f : colors.fadeDuration, true, true);
            }
        }
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);
        // Every state change re-tints Targets, so changing interactable updates them as well.
        RefreshInteractable(instant);
    }

    public Tweener DOFade(float startValue, float endValue, float duration)
    {
        // Tweens a single alpha value and writes it into every Target while keeping each RGB; for
        // example, DOFade(1, 0, 0.5f) fades all Targets out together over half a second.
        return DOTween.To(x =>
        {
            for (int i = 0; i < Targets.Length; i++)
            {
                Targets[i].color = new Color(Targets[i].color.r, Targets[i].color.g, Targets[i].color.b, x);
            }
        }, startValue, endValue, duration);
    }

}
