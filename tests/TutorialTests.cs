/*
 * Boots the game against a local sign-in service, waits for analytics data, then plays the
 * tutorial through TutorialRun. It then checks the TUTORIAL_STEP events logged to Amplitude, the
 * scenes left loaded, the persisted game type and the state of the gameplay logic. The
 * constructor's order matters: the service must be running and the REST base address must point at
 * it before Start.Boot.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.View;
using Bang.Example;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Manager;
using SignInService;
using UnityEngine;
using Xunit;

namespace Bang.Tests
{
    /// <summary>The tutorial from the main menu's Tutorial button, its steps pressed as the user would, back to the main menu.</summary>
    public class TutorialTests : GameTest, System.IDisposable
    {
        // The analytics only start when the network answers: the sign-in service's stand-in on this machine
        private readonly AccountService _service = new AccountService(FreePort());

        public TutorialTests()
        {
            _service.Start();
            // Set before Start.Boot so that the boot's requests reach the local service.
            NordadexNetManager.Instance.RestAPI.BaseAddress = _service.BaseAddress;
            Scenes.Register();
            Assert.True(Start.Boot());
            // WaitFor gives up after twenty seconds of wall time and returns false, which fails
            // the test here.
            Assert.True(WaitFor(() => AnalyticsManager.Instance.AnalyticsData != null));
        }

        public void Dispose()
        {
            _service.Dispose();
        }

        /// <summary>
        /// Step id and status pairs, in the order the events were logged.
        /// </summary>
        private static List<(string step, string status)> TutorialSteps() =>
            Amplitude.Instance.LoggedEvents.Where(e => e.name == "TUTORIAL_STEP")
                .Select(e => ((string)e.properties["step_id"], (string)e.properties["step_status"])).ToList();

        [Fact]
        public void EachStepOpensOnItsEventAndTheUsersActionMovesItOnToTheMainMenu()
        {
            // Drops earlier events so that only this run's are checked.
            Amplitude.Instance.LoggedEvents.Clear();

            Assert.True(TutorialRun.Play(null));

            // The expected keys come from the running TutorialManager's data, or from the
            // DataTutorial asset in Resources when there is no manager.
            List<string> keys = TutorialManager.Instance == null
                ? Resources.Load<DataTutorial>("Data/Tutorial/DataTutorial").Steps.ConvertAll(s => s.Tuto_KEY)
                : TutorialManager.Instance.DataTutorial.Steps.ConvertAll(s => s.Tuto_KEY);
            // Distinct keeps first occurrences in order, so the steps must have completed in the
            // data's order, and a step completed twice counts once.
            Assert.Equal(keys, TutorialSteps().Where(s => s.status == "completed").Select(s => s.step).Distinct());
            Assert.DoesNotContain(TutorialSteps(), s => s.status == "failed" || s.status == "quit");
            Assert.True(Tools.IsSceneLoaded(MainMenuView.SceneName) && !Tools.IsSceneLoaded(GameView.SceneName));
            Assert.Equal(GameType.None, PersistenceManager.Persistence.GameType);
            // What the steps had the user do, in the logic: the Remington kept, the Beer drunk, the Jail on player 2
            var logic = GameplayManager.GameplayLogic;
            Assert.Contains(logic.GetPlayerCards(1, CardZone.Reserve), c => c.DataCard.name == "Remington");
            Assert.True(logic.GetPlayers().Find(p => p.Index == 2).IsInJail);
        }

        [Fact]
        public void LeavingInTheMiddleReturnsToTheMainMenuAndReportsTheStepQuit()
        {
            Amplitude.Instance.LoggedEvents.Clear();

            // With a step key, the run leaves at that step instead of finishing.
            Assert.True(TutorialRun.Play("TUTO_170_DRAGBANG"));

            Assert.True(Tools.IsSceneLoaded(MainMenuView.SceneName) && !Tools.IsSceneLoaded(GameView.SceneName));
            Assert.Equal(("TUTO_170_DRAGBANG", "quit"), TutorialSteps().Last());
            Assert.Equal(GameType.None, PersistenceManager.Persistence.GameType);
        }
    }
}
