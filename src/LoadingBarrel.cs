/*
 * Shows a spinning barrel as a loading indicator. Show activates it and starts ShowAsync, which
 * fades it in and repeatedly turns it 60 degrees while revealing one more bullet per step,
 * clearing them all once every bullet is showing. Hide waits out the minimum duration given to
 * Show, stops that loop and fades out.
 */
using Assets.Code.Manager;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBarrel : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public RectTransform RectTransform;
        public CanvasGroup CanvasGroup;

        public List<Image> Bullets;
    }

    public UI ui;

    float _duration;
    float _startTime;
    Coroutine _showCoroutine;

    public void Show(float duration = 0)
    {
        // A second Show while active is ignored, keeping the first start time and duration.
        if (gameObject.activeSelf)
            return;

        _startTime = Time.time;
        _duration = duration;

        gameObject.SetActive(true);
        _showCoroutine = StartCoroutine(ShowAsync());
    }

    IEnumerator ShowAsync()
    {
        ui.Bullets.ForEach(b => b.gameObject.SetActive(false));
        ui.CanvasGroup.DOFade(1, 0.2f);

        while (gameObject.activeSelf)
        {
            var bullet = ui.Bullets.Find(b => !b.gameObject.activeSelf);
            if (bullet == null)
                ui.Bullets.ForEach(b => b.gameObject.SetActive(false));
            else
                bullet.gameObject.SetActive(true);

            yield return ui.RectTransform.DOLocalRotate(new Vector3(0, 0, ui.RectTransform.localRotation.eulerAngles.z - 60), 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
        }
    }

    public IEnumerator Hide()
    {
        // With a 2 s duration shown 0.5 s ago this waits 1.6 s; once the duration has passed it
        // waits only 0.1 s.
        float toSleep = Mathf.Max(0, _duration - (Time.time - _startTime)) + 0.1f;
        yield return new WaitForSeconds(toSleep);

        if (_showCoroutine != null)
            StopCoroutine(_showCoroutine);
        yield return ui.CanvasGroup.DOFade(0, 0.2f).OnComplete(() => ui.RectTransform.gameObject.SetActive(false)).WaitForCompletion();
    }
}
