/*
 * A toggle that plays a sound on changes and, when Animate is on, scales and fades its target
 * graphic. When on, the graphic is full size and fully opaque; when off, it is at _scaleDown and
 * half opacity. Awake applies the current state silently and with no animation time.
 */
using Assets.Code.Manager;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class ToggleExtended : Toggle
{
    public bool Animate = true;
    private float _durationDown = 0.2f;
    private float _durationUp = 0.4f;
    public float _scaleDown = 0.9f;

    protected override void Awake()
    {
        onValueChanged.AddListener(OnToggleChanged);
        OnToggleChanged(isOn, true);
    }

    private bool _raiseEvent = true;

    public void SetToggleStateWithoutEvent(bool isOn)
    {
        // Only the sound is suppressed; onValueChanged listeners still run and the animation still
        // plays.
        _raiseEvent = false;
        this.isOn = isOn;
        _raiseEvent = true;
    }

    private void OnToggleChanged(bool isOn)
    {
        OnToggleChanged(isOn, false);
    }

    private void OnToggleChanged(bool isOn, bool immediate)
    {
        // In a group, only the toggle that turns on plays a click, so one switch does not sound
        // twice.
        if (!immediate && (group == null || isOn) && _raiseEvent)
        {
            SoundManager.Instance?.PlayButtonToggle();
        }

        if (Animate)
        {
            // Stops running transform tweens so an older scale tween cannot fight the new one.
            transform.DOKill();

            if (isOn)
            {
                transform.DOScale(1f, immediate ? 0f : _durationUp).SetEase(Ease.OutElastic);
                targetGraphic.DOFade(1f, immediate ? 0f : _durationUp);
            }
            else
            {
                transform.DOScale(_scaleDown, immediate ? 0f : _durationDown);
                targetGraphic.DOFade(0.5f, immediate ? 0f : _durationDown);
            }
        }
    }
}
