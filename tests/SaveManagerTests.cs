using System.Collections.Generic;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using RentaBex.WelviNor.Plugin.Manager.Save;
using Xunit;

namespace Bang.Tests
{
    public class SaveManagerTests : GameTest
    {
        [Fact]
        public void SavedStateIsListedReadBackAndDeleted()
        {
            var parameters = new List<PlayerParameter>
            {
                new PlayerParameter(null, "Ann", PlayerType.Local),
                new PlayerParameter(null, "Bot", PlayerType.AIEasy)
            };
            var state = new BangGameState { CreationDateTime = 1700000000 };
            state.Events.Add(new GameInitializationEvent(1, parameters, 42));
            state.Events.Add(new DrawCardEvent(1, 4, null));
            state.Events.Add(new DrawCardEvent(2, 4, null));
            state.NextPlayers.AddRange(new[] { 2, 1 });
            const string path = "RentaBex/Bang/bang_20240101_v1.sav";

            SaveManager.SaveGameState(state, path);
            Dictionary<string, BangGameState> saves = SaveManager.GetLocalGameState<BangGameState>("RentaBex/Bang/bang_*.sav");

            BangGameState loaded = Assert.Single(saves).Value;
            Assert.Equal(new List<int> { 2, 1 }, loaded.NextPlayers);
            Assert.Equal(3, loaded.Events.Count);
            var init = Assert.IsType<GameInitializationEvent>(loaded.Events[0]);
            Assert.Equal(42, init.RandomSeed);
            Assert.Equal(PlayerType.AIEasy, init.PlayerParameters[1].PlayerType);
            Assert.Equal(4, Assert.IsType<DrawCardEvent>(loaded.Events[2]).Quantity);

            SaveManager.DeleteSavedGame(path);
            Assert.Empty(SaveManager.GetLocalGameState<BangGameState>("RentaBex/Bang/bang_*.sav"));
        }
    }
}
