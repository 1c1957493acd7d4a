/*
 * Drives the example's table from boot through its scenes. It covers the main menu with nobody
 * signed in, the player minimum of the local game creation, a full seeded game against robots, Doc
 * Holliday's ability with a cancelled shot, settings written to disk and the Bangopedia lists.
 * Every test starts with Start.Boot, after the constructor has registered the scenes, then presses
 * controls through Start.Press and waits with EngineLoop.RunUntil. The asserted waits fail when
 * RunUntil gives up. UsersFirstTurnAsDocHolliday carries a game up to the user's first main turn
 * for the ability test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Code.Domain.Cards;
using Assets.Code.Domain.Events;
using Assets.Code.Manager;
using Assets.Code.Model.Persistence;
using Assets.Code.Model.UI;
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
            // xUnit builds a new instance for each test, so the scenes are registered before every
            // test.
            Scenes.Register();
        }

        [Fact]
        public void BootReachesTheMainMenuWithMultiplayerOffWhileNobodyIsSignedIn()
        {
            Assert.True(Start.Boot());

            // The start animation, loading and main menu scenes are all still loaded once the boot
            // is done.
            Assert.True(Tools.IsSceneLoaded(StartAnimationView.SceneName) && Tools.IsSceneLoaded(LoadingView.SceneName) && Tools.IsSceneLoaded(MainMenuView.SceneName));
            MainMenuView.UI menu = MainMenuView.Instance.ui;
            Assert.True(menu.SoloButton.interactable && menu.SoloButton.gameObject.activeInHierarchy);
            // Multiplayer stays non-interactable because nobody is signed in during the run.
            Assert.False(menu.MultiplayerButton.interactable);
            Assert.Equal(Visibility.Visible, SidePanelView.Instance.Visibility);
            // Some audio source, inactive ones included, has played a clip since the boot.
            Assert.NotEmpty(SoundManager.Instance.GetComponentsInChildren<AudioSource>(true).SelectMany(s => s.playedClips));
        }

        [Fact]
        public void LaunchStaysDisabledWithFewerThanFourPlayers()
        {
            Assert.True(Start.Boot());
            // Three players is one short of the four the test name requires.
            Assert.True(Start.CreateLocalGame(3, false));
            LocalCreateGamePanel panel = SaloonView.Instance.ui.LocalCreateGamePanel;

            Assert.False(panel.ui.LaunchGameButton.interactable);
            // Pressing a non-interactable button returns false, and 30 frames later no game scene
            // has been loaded.
            Assert.False(Start.Press(panel.ui.LaunchGameButton));
            EngineLoop.Run(30);
            Assert.False(Tools.IsSceneLoaded(GameView.SceneName));

            // Adding a robot brings the count to four, which enables the launch.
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
            // Last with a predicate throws if there is no game over event, so the game must have
            // ended by the time PlaySolo returns.
            var gameOver = (GameOverEvent)logic.GameState.Events.Last(e => e is GameOverEvent);
            var winnersAlive = new List<Assets.Code.Model.Player>();
            var winnersDead = new List<Assets.Code.Model.Player>();
            // Winners can be alive or dead, so both lists are merged before checking that there is
            // at least one.
            logic.GetGameOverPlayersLists(gameOver.GameOverType, winnersAlive, winnersDead, new List<Assets.Code.Model.Player>(), new List<Assets.Code.Model.Player>());
            Assert.NotEmpty(winnersAlive.Concat(winnersDead));
            Assert.Contains(logic.GetPlayers(), p => p.IsDead);
            // Seat 1, the user's seat, ended at least one turn.
            Assert.Contains(logic.GameState.Events, e => e is TurnEndedEvent && e.PlayerLocalID == 1);
            Assert.True(Start.TurnsSaved.turns > 0);
            // Equal counts in Start.TurnsSaved mean a save at every turn change, and no saved game
            // remains once the game is over.
            Assert.Equal(Start.TurnsSaved.turns, Start.TurnsSaved.saved);
            Assert.Empty(Start.SavedGames());
            // The end of the match was logged as a MATCH_STOP analytics event.
            Assert.Contains(Amplitude.Instance.LoggedEvents, e => e.name == "MATCH_STOP");
        }

        /// <summary>
        /// Doc Holliday's ability offers the two cards to discard from his hand; the shot's target choice cancelled with the
        /// board's Cancel button gives the turn back: the two cards are discarded, the Bang! is not played, End turn works.
        /// </summary>
        [Fact]
        public void DocHollidayDiscardsTwoCardsFromHisHandAndACancelledShotGivesTheTurnBack()
        {
            (GameView view, BangGameplayLogicBase logic) = UsersFirstTurnAsDocHolliday();
            GameView.UI ui = view.ui;
            // The hand's ids are captured before the ability, to compare with the carousel and
            // with the hand that remains.
            List<int> hand = logic.GetPlayerCards(1, CardZone.Hand).ConvertAll(c => c.Id);
            Assert.Empty(logic.GetPlayerCards(1, CardZone.Table));

            Assert.True(Start.Press(ui.SpecialActionButton));
            Assert.True(EngineLoop.RunUntil(() => ui.MessagePopup.Visibility == Visibility.Visible, 100));
            // The confirmation popup shows the character's own ability text; Yes opens the
            // carousel of cards to discard.
            Assert.Equal(logic.LocalPlayer.DataCharacter.AbilityConfirmation, ui.MessagePopup.ui.TurnText.text);
            Assert.True(Start.Press(ui.MessagePopup.ui.YesButton));
            Carousel carousel = ui.LargeCarousel;
            Assert.True(EngineLoop.RunUntil(() => carousel.Visibility == Visibility.Visible && ui.ApplyActionButton.gameObject.activeInHierarchy, 100));
            // The carousel offers the whole hand, in hand order.
            Assert.Equal(hand, carousel.Cards.ConvertAll(c => c.Card.Id));
            // the user's clicks on two cards of the carousel, then Discard
            List<CardUI> chosen = carousel.Cards.Take(2).ToList();
            foreach (CardUI card in chosen)
            {
                // Highlighting the card and then telling the carousel is how a user's click
                // selects it.
                card.Highlight();
                carousel.ChangeCardHiglighting(card);
            }
            Assert.True(Start.Press(ui.ApplyActionButton));
            // After the discard the logic waits for a target player, and at least one player slot
            // is in range.
            Assert.True(EngineLoop.RunUntil(() => logic.State == BangStates.ChoosePlayer && ui.PlayersUI.Any(p => p.IsInRange), 200));

            // the board's Cancel button (the user's own slice is out of a Bang!'s range: a pick on it is ignored)
            Assert.True(Start.Press(ui.CancelActionButton));
            EngineLoop.RunUntil(() => ui.EndTurnButton.interactable, 200);
            // The Cancel returns the logic from ChoosePlayer to MainTurn.
            Assert.Equal(BangStates.MainTurn, logic.State);
            // The two chosen cards are the last two discards; the ids are sorted because the
            // discard order may differ from the choice order.
            Assert.Equal(chosen.Select(c => c.Card.Id).OrderBy(i => i), logic.GetLastDiscardedCard(2).Select(c => c.Id).OrderBy(i => i));
            // The remaining hand keeps its order, minus the first two ids.
            Assert.Equal(hand.Skip(2), logic.GetPlayerCards(1, CardZone.Hand).ConvertAll(c => c.Id));
            // No card was played on a player, so the Bang! was never shot.
            Assert.DoesNotContain(logic.GameState.Events, e => e is PlayCardOnPlayerEvent);
            // The ability cannot be used a second time this turn.
            Assert.False(ui.SpecialActionButton.interactable);
            Assert.True(Start.Press(ui.EndTurnButton));
            // End turn appends a turn end for seat 1.
            Assert.True(EngineLoop.RunUntil(() => logic.GameState.Events.Any(e => e is TurnEndedEvent && e.PlayerLocalID == 1), 200));
        }

        /// <summary>Solo with three robots, the user's slot given Doc Holliday in the character choice; the seed makes the user the Sheriff, who plays first.</summary>
        private static (GameView, BangGameplayLogicBase) UsersFirstTurnAsDocHolliday()
        {
            Assert.True(Start.Boot());
            Assert.True(Start.CreateLocalGame(4, false));
            LocalCreateGamePanel panel = SaloonView.Instance.ui.LocalCreateGamePanel;
            CharacterSelectionPopup characters = SaloonView.Instance.ui.CharacterSelectionPopup;
            // The character button of the local slot opens the character selection popup.
            Assert.True(Start.Press(panel.uiPanel.LocalPlayerSlotUI.ui.PlayerCharacterButton.GetComponent<ButtonExtended>()));
            Assert.True(EngineLoop.RunUntil(() => characters.Visibility == Visibility.Visible, 100));
            // Turning Doc Holliday's toggle on and confirming the popup puts him in the local
            // slot.
            characters.ui.CharacterItems.Find(i => i.DataCharacter?.KeyName == "DOC_HOLLIDAY").ui.Toggle.isOn = true;
            Assert.True(Start.Press(characters, true));
            Assert.True(EngineLoop.RunUntil(() => panel.uiPanel.LocalPlayerSlotUI.DataCharacter?.KeyName == "DOC_HOLLIDAY", 100));
            // Random is seeded just before the launch press, so any random call made between the
            // seeding and the launch would change the roles and the deal.
            UnityEngine.Random.InitState(3);
            Assert.True(Start.Press(panel.ui.LaunchGameButton));
            // The wait lasts until both the logic exists and the game scene is loaded.
            Assert.True(EngineLoop.RunUntil(() => GameplayManager.GameplayLogic != null && Tools.IsSceneLoaded(GameView.SceneName), 600));
            var view = (GameView)GameViewManager.GameView;
            BangGameplayLogicBase logic = GameplayManager.GameplayLogic;
            // the popups that open the game and the user's turn: OK
            Assert.True(EngineLoop.RunUntil(() =>
            {
                // On every step, an open message popup is dismissed with its OK button until it is
                // the local player's main turn.
                if (view.ui.MessagePopup.Visibility == Visibility.Visible)
                    Start.Press(view.ui.MessagePopup.ui.OKButtonStartTurn);
                return logic.State == BangStates.MainTurn && logic.CurrentPlayer.IsLocalPlayer;
            }, 900));
            Assert.Equal("DOC_HOLLIDAY", logic.LocalPlayer.DataCharacter.KeyName);
            Assert.Equal(Assets.Code.Model.PlayerRole.Sheriff, logic.LocalPlayer.Role);
            return (view, logic);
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
            // Turning the music off mutes the music source, and turning it back on restores a
            // volume above zero.
            Assert.True(music.mute);
            settings.uiSettings.MusicToggle.isOn = true;
            Assert.True(!music.mute && music.volume > 0f);
            settings.uiSettings.MusicSlider.value = 0.25f;
            settings.uiSettings.LanguageButtons.Find(b => b.Language == "French").toggle.isOn = true;
            // The language change applies through the settings toggle, so it is awaited.
            Assert.True(EngineLoop.RunUntil(() => LocalizationManager.CurrentLanguage == "French", 100));
            Assert.True(Start.Press(side.SettingsTab.ui.Button));
            Assert.True(EngineLoop.RunUntil(() => SidePanelView.Instance.Expansion == Expansion.Collapsed, 100));

            // The settings file is checked in the data path once the panel has collapsed.
            Assert.True(File.Exists(Path.Combine(DataPath, "bangsettings.json")));
            // A new BangPersistence reads the file, so the values checked come from disk and not
            // from the running objects.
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
            // One character item for each character in the data.
            Assert.True(EngineLoop.RunUntil(() => bangopedia.CharactersContainer.GetComponentsInChildren<BangopediaCharacterItem>().Length == DataManager.Instance.DataCharacters.Count, 100));
            bangopedia.ToggleRules.isOn = true;
            Assert.True(EngineLoop.RunUntil(() => bangopedia.RulesContainer.GetComponentsInChildren<BangopediaRuleItem>().Length > 0, 100));
            bangopedia.ToggleCards.isOn = true;
            // The cards list is expected to hold 44 items, both before and after the language
            // change.
            Assert.True(EngineLoop.RunUntil(() => bangopedia.CardsContainer.GetComponentsInChildren<BangopediaCardItem>().Length == 44, 100));
            // A language other than the current one is picked, so the change really takes place.
            LanguageButton other = ((SettingsSidePanel)side.SettingsTab.ui.SidePanel).uiSettings.LanguageButtons.Find(b => b.Language != LocalizationManager.CurrentLanguage);
            other.toggle.isOn = true;
            Assert.True(EngineLoop.RunUntil(() => LocalizationManager.CurrentLanguage == other.Language, 100));
            // Ten more frames give the lists time to rebuild after the change.
            EngineLoop.Run(10);

            // Still 44 card items after the rebuild; the characters are counted including inactive
            // items.
            Assert.Equal(44, bangopedia.CardsContainer.GetComponentsInChildren<BangopediaCardItem>().Length);
            Assert.Equal(DataManager.Instance.DataCharacters.Count, bangopedia.CharactersContainer.GetComponentsInChildren<BangopediaCharacterItem>(true).Length);
            // Away and back before the fade ends: the cards stay shown
            bangopedia.ToggleCharacter.isOn = true;
            bangopedia.ToggleCards.isOn = true;
            EngineLoop.Run(30);
            Assert.True(bangopedia.CardsPanel.gameObject.activeSelf);
            // Opening the rules tab logged a screen display event that names RulesTab as the
            // current screen.
            Assert.Contains(Amplitude.Instance.LoggedEvents, e => e.name == "SCREEN_DISPLAY" && (string)e.properties["screen_current"] == "RulesTab");
        }
    }
}
