/*
 * Checks how a game state is written and read back. It covers a round trip through SoldeLix, the
 * local save written when a turn ends and its deletion, a truncated save kept out of the listing,
 * the Saloon's list of saves with delete and resume, and the state attached to an automatic bug
 * report. NewLocalGame builds the states, Replay summarises the players through the engine, and
 * Json compares objects by their serialized fields and properties. Saves are real files under
 * Application.persistentDataPath, matched by SavePattern.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.Code.Domain.Cards;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using Assets.Code.Manager;
using Assets.Code.Model;
using Bang.Example;
using RentaBex.Bang.Logic.Engine;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Manager.Save;
using Unity.Cloud.UserReporting;
using UnityEngine;
using Xunit;

namespace Bang.Tests
{
    public class SaveTests : GameTest
    {
        /// <summary>
        /// The listing keys are paths relative to persistentDataPath, the form this pattern and the
        /// tests' expected names use.
        /// </summary>
        private const string SavePattern = "RentaBex/Bang/bang_*.sav";

        [Fact]
        public void StateWithOneEventOfEachKindRoundTripsThroughSoldeLixUnchanged()
        {
            // Three seats of different player types, with a fixed creation time in Unix seconds.
            var state = NewLocalGame(1700000000, PlayerType.Local, PlayerType.AIEasy, PlayerType.AIExpert);
            state.LastTurnDateTime = 1700000600;
            // These fields are given values other than their defaults, so the JSON comparison
            // would catch one that is lost in the round trip.
            state.PlayerRoleGuessed = new byte[] { 3, 1, 4, 1, 5 };
            state.NextPlayers = new List<int> { 2, 3, 1 };
            state.PlayerSeats.Clear(); // not a [ProtoMember]: the game rebuilds the seats from the initialization event
            state.Events.AddRange(new IEvent[]
            {
                new StartOfTurnEvent(1),
                new DrawCardEvent(1, 3, new[] { 0, 2 }),
                new DrawCardFromDiscardEvent(2),
                new DrawCardSlotMachineEvent(3),
                new DrawForAllEvent(1, 2, true),
                new PlayCardEvent(1, 2, CardContext.Steal, CardZone.InReserve, true, null), // Text is no [ProtoMember]
                new PlayCardOnPlayerEvent(1, 1, CardContext.LoseLife, CardZone.InHand, 3, true, null),
                new GiveCardEvent(1, 2, 4, CardZone.InHand, CardZone.InReserve),
                new StealCardEvent(2, 1, 3, CardZone.InReserve),
                new PutCardInReserveEvent(3, 2),
                new DiscardCardsEvent(1, 2, new[] { 0, 1, 2 }, new[] { CardZone.InHand, CardZone.InReserve, CardZone.None }),
                new PlayerChangeLife(1, 3, -2),
                new JailEvent(1, 2, JailEvent.JailMovementType.OutOfJail),
                new UseAbility(2),
                new EndOfActionEvent(2, true),
                new TurnEndedEvent(1, 3, 7, new[] { 2, 3 }),
                new GameOverEvent(3, GameOverType.Renegade, 1700000900)
            });
            // Each event's Time is the creation time plus its position in the list, so events that
            // are swapped or mixed up would change the JSON.
            state.Events.ForEach(e => e.Time = 1700000000 + state.Events.IndexOf(e));
            // The 17 events added here plus NewLocalGame's GameInitializationEvent give 18 types;
            // NewLocalGame's DrawCardEvents repeat a type already counted.
            Assert.Equal(18, state.Events.Select(e => e.GetType()).Distinct().Count());

            var model = new SoldeLix();
            var stream = new MemoryStream();
            model.Serialize(stream, state);
            // The stream is rewound; otherwise the read would start at its end.
            stream.Position = 0;
            var read = (BangGameState)model.Deserialize(stream, null, typeof(BangGameState));

            // The JSON of the whole state compares every public field and property instead of
            // references.
            Assert.Equal(Json(state), Json(read));
            // Events are also compared one by one as their runtime type, since inside the state's
            // list they serialize by the declared type and drop the members that type lacks.
            Assert.Equal(state.Events.Select(Json), read.Events.Select(Json));
        }

        [Fact]
        public void LocalGameSavedAtTheEndOfATurnReplaysToTheSamePlayersHandsAndLifeAndGoesAtGameOver()
        {
            // Initialised first, since the logic below is built on this persistence object and the
            // state is placed in it.
            PersistenceManager.Init();
            var state = NewLocalGame(1700000000, PlayerType.Local, PlayerType.AIEasy, PlayerType.AINormal, PlayerType.AIExpert);
            // One turn of seat 1: a start, a draw, a Bang on seat 2 costing one life, a discard,
            // then the turn end.
            state.Events.AddRange(new IEvent[]
            {
                new StartOfTurnEvent(1),
                new DrawCardEvent(1, 2, null),
                new PlayCardOnPlayerEvent(1, 0, CardContext.None, CardZone.InHand, 2, true, "Bang"),
                new PlayerChangeLife(1, 2, -1),
                new DiscardCardsEvent(1, 3, new[] { 0 }, new[] { CardZone.InHand }),
                new TurnEndedEvent(1, -1, 0, null)
            });
            state.NextPlayers = new List<int> { 1, 2, 3, 4 };
            PersistenceManager.Persistence.GameType = GameType.Local;
            PersistenceManager.Persistence.GameState = state;
            var logic = new BangLocalGameplayLogic(PersistenceManager.Persistence) { GameState = state };
            GameplayManager.GameplayLogic = logic;

            // Moving to the next player writes the save, which the listing below finds as the only
            // file.
            logic.NextPlayer();

            string file = Assert.Single(SaveManager.GetLocalGameState<BangGameState>(SavePattern).Keys);
            // The name holds the creation time converted to local time and formatted as
            // yyyyMMdd_HHmmss, followed by _v1.
            Assert.Equal("RentaBex/Bang/bang_" + System.DateTimeOffset.FromUnixTimeSeconds(1700000000).ToLocalTime().ToString("yyyyMMdd_HHmmss") + "_v1.sav", file);
            BangGameState saved = SaveManager.LoadGameState<BangGameState>(file);
            Assert.Empty(saved.PlayerSeats);
            // The seats are rebuilt from the initialization event's player parameters and numbered
            // from 1, as NewLocalGame does, before the engine replays the loaded state.
            saved.PlayerSeats = ((GameInitializationEvent)saved.Events[0]).PlayerParameters.Select((p, i) => p.ToPlayerSeat(i + 1)).ToList();
            // Equal summaries mean the saved events rebuild the same names, characters, roles,
            // lives and hands.
            Assert.Equal(Replay(state), Replay(saved));

            // Deleting the saved game empties the listing.
            logic.DeleteSavedGame();
            Assert.Empty(SaveManager.GetLocalGameState<BangGameState>(SavePattern));
        }

        [Fact]
        public void DamagedSaveIsLeftOutOfTheListAndCannotBeLoaded()
        {
            SaveManager.SaveGameState(NewLocalGame(1700000000, PlayerType.Local, PlayerType.AIEasy), "RentaBex/Bang/bang_a_v1.sav");
            SaveManager.SaveGameState(NewLocalGame(1700000100, PlayerType.Local, PlayerType.AIEasy), "RentaBex/Bang/bang_b_v1.sav");
            string damaged = Path.Combine(Application.persistentDataPath, "RentaBex/Bang/bang_b_v1.sav");
            byte[] bytes = File.ReadAllBytes(damaged);
            // The second save loses its last three bytes.
            File.WriteAllBytes(damaged, bytes.Take(bytes.Length - 3).ToArray());

            // The listing skips the truncated file instead of failing, while loading it directly
            // throws.
            Assert.Equal(new[] { "RentaBex/Bang/bang_a_v1.sav" }, SaveManager.GetLocalGameState<BangGameState>(SavePattern).Keys);
            Assert.ThrowsAny<System.Exception>(() => SaveManager.LoadGameState<BangGameState>("RentaBex/Bang/bang_b_v1.sav"));
        }

        [Fact]
        public void SaloonListsTheSavesDeletesOneFromItsItemAndResumesTheOtherIntoTheLocalLogic()
        {
            // Next players start with seat 2, which the resumed game's first new event is checked
            // against at the end.
            BangGameState kept = NewLocalGame(1700000000, PlayerType.Local, PlayerType.AIEasy, PlayerType.AIEasy);
            kept.NextPlayers = new List<int> { 2, 3, 1 };
            SaveManager.SaveGameState(kept, "RentaBex/Bang/bang_a_v1.sav");
            SaveManager.SaveGameState(NewLocalGame(1700000100, PlayerType.Local, PlayerType.AIEasy), "RentaBex/Bang/bang_b_v1.sav");
            Scenes.Register();
            Assert.True(Start.Boot());
            Assert.True(Start.Press(MainMenuView.Instance.ui.SoloButton));
            // Solo opens the Saloon; the wait lasts until its local game panel is fully visible.
            Assert.True(EngineLoop.RunUntil(() => SaloonView.Instance?.ui.LocalGamePanel.Visibility == Visibility.Visible, 400));
            LocalGamePanel panel = SaloonView.Instance.ui.LocalGamePanel;

            // Only visible items are compared, in the order the content holds them.
            List<GameItemUI> items = panel.ui.ScrollRect.content.GetComponentsInChildren<GameItemUI>().Where(i => i.Visibility == Visibility.Visible).ToList();
            Assert.Equal(new[] { "RentaBex/Bang/bang_a_v1.sav", "RentaBex/Bang/bang_b_v1.sav" }, items.Select(i => i.FileName));

            // the confirmation: Escape cancels it, its validate button deletes the save
            Popup confirmation = SaloonView.Instance.ui.MessagePopup;
            Assert.True(Start.Press(items[1].ui.DeleteButton));
            Assert.Equal(Visibility.Showing, confirmation.Visibility);
            // Releasing Escape is the key event the confirmation reacts to; both saves must still
            // be listed afterwards.
            Input.ReleaseKey(KeyCode.Escape);
            Assert.True(EngineLoop.RunUntil(() => confirmation.Visibility == Visibility.Hidden, 100));
            Assert.Equal(2, SaveManager.GetLocalGameState<BangGameState>(SavePattern).Count);
            Assert.True(Start.Press(items[1].ui.DeleteButton));
            // The validate button is cast to ButtonExtended, the type that Start.Press is given
            // for buttons elsewhere.
            Assert.True(Start.Press((ButtonExtended)confirmation.uiStandard.ValidateButton));
            // The deleted save's item goes inactive, and the file is gone from the listing.
            Assert.True(EngineLoop.RunUntil(() => !items[1].gameObject.activeSelf, 200));
            Assert.Equal(new[] { "RentaBex/Bang/bang_a_v1.sav" }, SaveManager.GetLocalGameState<BangGameState>(SavePattern).Keys);

            // The slot is cleared, so the wait below sees only the logic that the launch creates.
            GameplayManager.GameplayLogic = null;
            Assert.True(Start.Press(items[0].ui.LaunchButton));
            // The resume is complete once the loaded logic has appended at least one event beyond
            // the saved ones.
            Assert.True(EngineLoop.RunUntil(() => GameplayManager.GameplayLogic?.GameState.Events.Count > kept.Events.Count, 2000));

            var logic = Assert.IsType<BangLocalGameplayLogic>(GameplayManager.GameplayLogic);
            Assert.True(logic.IsGameJustLoaded());
            // The saved events stay as the prefix, the three seats are rebuilt, and the first new
            // event is seat 2's start of turn.
            Assert.Equal(kept.Events.Select(Json), logic.GameState.Events.Take(kept.Events.Count).Select(Json));
            Assert.Equal(3, logic.GameState.PlayerSeats.Count);
            Assert.Equal(2, Assert.IsType<StartOfTurnEvent>(logic.GameState.Events[kept.Events.Count]).PlayerLocalID);
        }

        [Fact]
        public void BugReportAttachesTheGameStateReadableThroughSoldeLix()
        {
            PersistenceManager.Init();
            var state = NewLocalGame(1700000000, PlayerType.Local, PlayerType.AIEasy);
            state.NextPlayers = new List<int> { 2, 1 };
            state.Events.Add(new EndOfActionEvent(1, true)); // the end of a card that nobody played
            GameplayManager.GameplayLogic = new BangLocalGameplayLogic { GameState = state };

            // ComputeEvents reaches the unmatched end of action and files an automatic bug report
            // through the UserReportingScript found in the scene.
            new BangGameEngine().ComputeEvents(state, 1);

            UserReport report = Assert.Single(Object.FindObjectOfType<UserReportingScript>().Reports);
            Assert.Equal("ComputeEvents correspondingPlayCardEvent is NULL. Automatic Bug Report", report.Summary);
            UserReportAttachment attachment = Assert.Single(report.Attachments);
            Assert.Equal("GameState.sav", attachment.FileName);
            // The attachment's bytes read back through SoldeLix into a state with the same events
            // and next players.
            var read = (BangGameState)new SoldeLix().Deserialize(new MemoryStream(attachment.Data), null, typeof(BangGameState));
            Assert.Equal(state.Events.Select(Json), read.Events.Select(Json));
            Assert.Equal(state.NextPlayers, read.NextPlayers);
        }

        /// <summary>A new local game's state, as LocalCreateGamePanel.LaunchGame makes it.</summary>
        private static BangGameState NewLocalGame(double creation, params PlayerType[] types)
        {
            var state = new BangGameState { CreationDateTime = creation };
            // The local player gets a fixed name and robots an empty one.
            var parameters = types.Select((t, i) => new PlayerParameter(null, t == PlayerType.Local ? "Ann" : string.Empty, t)).ToList();
            // Seats are numbered from 1, in the order the types are given.
            state.PlayerSeats = parameters.Select((p, i) => p.ToPlayerSeat(i + 1)).ToList();
            state.Events.Add(new GameInitializationEvent(1, parameters, 42));
            // After the initialization event comes one four-card draw for each seat, 1 to
            // types.Length.
            for (int i = 1; i <= types.Length; i++)
                state.Events.Add(new DrawCardEvent(i, 4, null));
            return state;
        }

        /// <summary>Each player's name, character, role, life and hand, as the engine computes them from the events.</summary>
        private static List<string> Replay(BangGameState state)
        {
            var engine = new BangGameEngine();
            // Each player becomes one line: index, name, character, role and life, then the key
            // names of its hand, so two states compare as lists of strings.
            return engine.GetPlayers(state).Select(p => $"{p.Index} {p.Name} {p.DataCharacter.KeyName} {p.Role} {p.Life}: " + string.Join(",",
                engine.GetPlayerCards(state, 1, p.Index, 1, CardZone.InHand).Select(c => c.DataCard.KeyName))).ToList();
        }

        /// <summary>
        /// IncludeFields makes System.Text.Json write public fields as well as properties, since it
        /// leaves fields out by default.
        /// </summary>
        private static string Json(object value) =>
            JsonSerializer.Serialize(value, value.GetType(), new JsonSerializerOptions { IncludeFields = true });
    }
}
