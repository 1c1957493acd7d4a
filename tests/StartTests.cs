using System.IO;
using System.Reflection;
using System.Linq;
using Assets.Code.Manager;
using Assets.Code.Model.Persistence;
using Assets.Code.View;
using Bang.Example;
using RentaBex.WelviNor.Plugin.Manager;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bang.Tests
{
    /// <summary>The start: the scenes of the example's table, booted and pressed as a user would.</summary>
    public class StartTests : GameTest, System.IDisposable
    {
        public StartTests()
        {
            Scenes.Register();
        }

        /// <summary>The menu's account view subscribed to the one connection manager; the next test starts as a new player would, with a new one.</summary>
        public void Dispose()
        {
            typeof(NordadexNetManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void BootReachesTheMainMenuWithMultiplayerOffWhileNobodyIsSignedIn()
        {
            Assert.True(Start.Boot());

            Assert.True(Tools.IsSceneLoaded(StartAnimationView.SceneName) && Tools.IsSceneLoaded(LoadingView.SceneName) && Tools.IsSceneLoaded(MainMenuView.SceneName));
            MainMenuView.UI menu = MainMenuView.Instance.ui;
            Assert.True(menu.SoloButton.interactable && menu.SoloButton.gameObject.activeInHierarchy);
            Assert.False(menu.MultiplayerButton.interactable);
            Assert.Equal(Visibility.Visible, SidePanelView.Instance.Visibility);
            Assert.NotEmpty(SoundManager.Instance.GetComponentsInChildren<AudioSource>(true).SelectMany(s => s.playedClips));
        }

        [Fact]
        public void LaunchStaysDisabledWithFewerThanFourPlayers()
        {
            Assert.True(Start.Boot());
            Assert.True(Start.CreateLocalGame(3, false));
            LocalCreateGamePanel panel = SaloonView.Instance.ui.LocalCreateGamePanel;

            Assert.False(panel.ui.LaunchGameButton.interactable);
            Assert.False(Start.Press(panel.ui.LaunchGameButton));
            EngineLoop.Run(30);
            Assert.False(Tools.IsSceneLoaded(GameView.SceneName));

            Assert.True(Start.Press(panel.ui.AddRobotButton));
            Assert.True(panel.ui.LaunchGameButton.interactable);
        }

        [Fact]
        public void SettingsChangedInThePanelAreSavedAndReadBack()
        {
            Assert.True(Start.Boot());
            SidePanelView.UI side = SidePanelView.Instance.ui;
            var settings = (SettingsSidePanel)side.SettingsTab.ui.SidePanel;

            Assert.True(Start.Press(side.SettingsTab.ui.Button));
            Assert.True(EngineLoop.RunUntil(() => SidePanelView.Instance.Expansion == Expansion.Expanded, 100));
            settings.uiSettings.MusicSlider.value = 0.25f;
            settings.uiSettings.LanguageButtons.Find(b => b.Language == "French").toggle.isOn = true;
            Assert.True(EngineLoop.RunUntil(() => LocalizationManager.CurrentLanguage == "French", 100));
            Assert.True(Start.Press(side.SettingsTab.ui.Button));
            Assert.True(EngineLoop.RunUntil(() => SidePanelView.Instance.Expansion == Expansion.Collapsed, 100));

            Assert.True(File.Exists(Path.Combine(DataPath, "bangsettings.json")));
            var read = new BangPersistence();
            Assert.True(read.LoadSettings());
            Assert.Equal(0.25f, read.Settings.MusicVolume);
            Assert.Equal("French", read.Settings.Language);
        }
    }
}
