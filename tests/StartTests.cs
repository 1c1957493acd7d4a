using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Code.Domain.Events;
using Assets.Code.Manager;
using Assets.Code.Model.Persistence;
using Assets.Code.UI;
using Assets.Code.View;
using Bang.Example;
using RentaBex.Bang.Logic.Gameplay;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bang.Tests
{
    /// <summary>The start: the scenes of the example's table, booted and pressed as a user would.</summary>
    public class StartTests : GameTest
    {
        public StartTests()
        {
            Scenes.Register();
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

        /// <summary>
        /// Solo with three robots and a seed; the user's seat is played with the board's buttons. The game ends with winners,
        /// it was saved at each turn change and the save is gone at game over, and the match reached the analytics.
        /// </summary>
        [Fact]
        public void SeededLocalGameAgainstRobotsReachesGameOverWithAWinner()
        {
            Assert.True(Start.Boot());

            Assert.True(Start.PlaySolo(4, 1, false));

            BangGameplayLogicBase logic = GameplayManager.GameplayLogic;
            var gameOver = (GameOverEvent)logic.GameState.Events.Last(e => e is GameOverEvent);
            var winnersAlive = new List<Assets.Code.Model.Player>();
            var winnersDead = new List<Assets.Code.Model.Player>();
            logic.GetGameOverPlayersLists(gameOver.GameOverType, winnersAlive, winnersDead, new List<Assets.Code.Model.Player>(), new List<Assets.Code.Model.Player>());
            Assert.NotEmpty(winnersAlive.Concat(winnersDead));
            Assert.Contains(logic.GetPlayers(), p => p.IsDead);
            Assert.Contains(logic.GameState.Events, e => e is TurnEndedEvent && e.PlayerLocalID == 1);
            Assert.True(Start.TurnsSaved.turns > 0);
            Assert.Equal(Start.TurnsSaved.turns, Start.TurnsSaved.saved);
            Assert.Empty(Start.SavedGames());
            Assert.Contains(Amplitude.Instance.LoggedEvents, e => e.name == "MATCH_STOP");
        }

        [Fact]
        public void SettingsChangedInThePanelAreSavedAndReadBack()
        {
            Assert.True(Start.Boot());
            SidePanelView.UI side = SidePanelView.Instance.ui;
            var settings = (SettingsSidePanel)side.SettingsTab.ui.SidePanel;

            Assert.True(Start.Press(side.SettingsTab.ui.Button));
            Assert.True(EngineLoop.RunUntil(() => SidePanelView.Instance.Expansion == Expansion.Expanded, 100));
            AudioSource music = SoundManager.Instance.AudioSourceMusic;
            settings.uiSettings.MusicToggle.isOn = false;
            Assert.True(music.mute);
            settings.uiSettings.MusicToggle.isOn = true;
            Assert.True(!music.mute && music.volume > 0f);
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

        [Fact]
        public void BangopediaListsCharactersRulesAndCardsAndKeepsOneItemACardAfterALanguageChange()
        {
            Assert.True(Start.Boot());
            SidePanelView.UI side = SidePanelView.Instance.ui;
            BangopediaPanel.UI bangopedia = side.RulesTab.GetComponentInChildren<BangopediaPanel>().ui;

            Assert.True(Start.Press(side.RulesTab.ui.Button));
            bangopedia.ToggleCharacter.isOn = true;
            Assert.True(EngineLoop.RunUntil(() => bangopedia.CharactersContainer.GetComponentsInChildren<BangopediaCharacterItem>().Length == DataManager.Instance.DataCharacters.Count, 100));
            bangopedia.ToggleRules.isOn = true;
            Assert.True(EngineLoop.RunUntil(() => bangopedia.RulesContainer.GetComponentsInChildren<BangopediaRuleItem>().Length > 0, 100));
            bangopedia.ToggleCards.isOn = true;
            Assert.True(EngineLoop.RunUntil(() => bangopedia.CardsContainer.GetComponentsInChildren<BangopediaCardItem>().Length == 44, 100));
            LanguageButton other = ((SettingsSidePanel)side.SettingsTab.ui.SidePanel).uiSettings.LanguageButtons.Find(b => b.Language != LocalizationManager.CurrentLanguage);
            other.toggle.isOn = true;
            Assert.True(EngineLoop.RunUntil(() => LocalizationManager.CurrentLanguage == other.Language, 100));
            EngineLoop.Run(10);

            Assert.Equal(44, bangopedia.CardsContainer.GetComponentsInChildren<BangopediaCardItem>().Length);
            Assert.Equal(DataManager.Instance.DataCharacters.Count, bangopedia.CharactersContainer.GetComponentsInChildren<BangopediaCharacterItem>(true).Length);
            // Away and back before the fade ends: the cards stay shown
            bangopedia.ToggleCharacter.isOn = true;
            bangopedia.ToggleCards.isOn = true;
            EngineLoop.Run(30);
            Assert.True(bangopedia.CardsPanel.gameObject.activeSelf);
            Assert.Contains(Amplitude.Instance.LoggedEvents, e => e.name == "SCREEN_DISPLAY" && (string)e.properties["screen_current"] == "RulesTab");
        }
    }
}
