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
            Assert.True(EngineLoop.RunUntil(() => panel.Visibility == Visibility.Visible, 100));
            Assert.True(popupManager.CanvasGroupBackground.gameObject.activeSelf);

            panel.Hide();
            Assert.True(EngineLoop.RunUntil(() => !panel.gameObject.activeSelf, 100));
            Assert.Equal(Visibility.Hidden, panel.Visibility);
            Assert.True(EngineLoop.RunUntil(() => !popupManager.CanvasGroupBackground.gameObject.activeSelf, 100));
            Assert.Equal(0f, popupManager.CanvasGroupBackground.alpha);
        }
    }
}
