/*
 * Scrolls the credits automatically, returns to the main menu when Escape is released, and reports
 * the screen to analytics on start. The scroll coroutine and the pointer handlers share
 * _canScrollAuto: pressing or dragging pauses scrolling, and a release without a drag resumes it.
 */
using Assets.Code.Manager;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Code.View
{
    public class CreditsView : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler, IAnalyticsView
    {
        public static string SceneName { get => "5_Credits"; }

        public string ViewName { get; } = "CreditsView";

        public bool IsView { get; } = true;

        public Scrollbar Scrollbar;
        public float SpeedAutoScroll = 0.03f;

        private bool _canScrollAuto = true;

        public void Start()
        {
            StartCoroutine(AutoScrollCredits());
            SendAnalyticsScreenDisplay();
        }

        public void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
                ShowMainMenu();
        }

        private IEnumerator AutoScrollCredits()
        {
            while (true)
            {
                yield return null;

                if (_canScrollAuto)
                {
                    // The value falls toward 0 at SpeedAutoScroll per second; at 0.03, a full pass
                    // from 1 to 0 takes about 33 seconds.
                    var value = Scrollbar.value - (Time.smoothDeltaTime * SpeedAutoScroll);

                    // Scrolling stops rather than clamping once a step would go below 0, so the
                    // value can rest slightly above 0.
                    if (value >= 0)
                        Scrollbar.value = value;
                    else
                        _canScrollAuto = false;
                }
            }
        }

        public void ShowMainMenu()
        {
            LoadingView.Instance.LoadScreen(MainMenuView.SceneName);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // A plain tap resumes auto-scroll, but releasing after a drag keeps it stopped.
            _canScrollAuto = !eventData.dragging;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _canScrollAuto = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _canScrollAuto = false;
        }
        #region Analytics
        public void SendAnalyticsScreenDisplay()
        {
            AnalyticsManager.Instance.ScreenDisplay(this);
        }

        #endregion Analytics
    }
}
