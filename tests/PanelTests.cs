/*
 * Steps two UI components through the engine loop. A Panel is shown and then hidden under a
 * PopupManager, whose popup background goes active while the panel is shown and fades to zero with
 * it. Two NotchMargin components apply their margin deltas to their anchored positions in opposite
 * directions.
 */
using UnityEngine;
using Xunit;

namespace Bang.Tests
{
    public class PanelTests : GameTest
    {
        [Fact]
        public void HiddenPanelFadesOutThroughTheCoroutineManagerAndTakesThePopupBackgroundAway()
        {
            var popupManager = new GameObject("PopupManager").AddComponent<PopupManager>();
            var panel = new GameObject("Panel").AddComponent<Panel>();

            panel.Show();
            // Showing is animated, so the loop is stepped until the panel reports Visible; the
            // assertion fails if RunUntil returns false within its limit of 100.
            Assert.True(EngineLoop.RunUntil(() => panel.Visibility == Visibility.Visible, 100));
            Assert.True(popupManager.CanvasGroupBackground.gameObject.activeSelf);

            panel.Hide();
            Assert.True(EngineLoop.RunUntil(() => !panel.gameObject.activeSelf, 100));
            Assert.Equal(0f, panel.CanvasGroup.alpha);
            Assert.Equal(Visibility.Hidden, panel.Visibility);
            // The background is awaited on its own after the panel has gone inactive, since it is
            // checked separately from the panel.
            Assert.True(EngineLoop.RunUntil(() => !popupManager.CanvasGroupBackground.gameObject.activeSelf, 100));
            Assert.Equal(0f, popupManager.CanvasGroupBackground.alpha);
        }

        [Fact]
        public void NotchMarginsMoveATopPanelDownAndABottomPanelUp()
        {
            var top = new GameObject("Top").AddComponent<NotchMargin>();
            top.TopMargin = true;
            top.TopMarginDelta = 10f;
            var bottom = new GameObject("Bottom").AddComponent<NotchMargin>();
            bottom.BottomMargin = true;
            bottom.BottomMarginDelta = 10f;

            EngineLoop.Run(1);

            // A top margin of 10 gives y = -10, and a bottom margin of 10 gives y = +10.
            Assert.Equal(-10f, top.ui.RectTransform.anchoredPosition.y);
            Assert.Equal(10f, bottom.ui.RectTransform.anchoredPosition.y);
        }
    }
}
