/*
 * Checks the guessed-role table kept by Tools: a Renegade guess that player 2 writes about player
 * 3 is read back when player 2 is local, but not when player 4 is local, who sees Unknown.
 */
using System.Collections.Generic;
using Assets.Code.Model;
using Xunit;

namespace Bang.Tests
{
    public class ToolsTests : GameTest
    {
        /// <summary>
        /// Builds players numbered from 1 with 4 life each; player 1 is the Sheriff, the rest are
        /// Outlaws, and the one numbered localIndex is the local player.
        /// </summary>
        private static List<Player> Players(int count, int localIndex)
        {
            var players = new List<Player>();
            for (int i = 1; i <= count; i++)
                players.Add(new Player(i) { Life = 4, Role = i == 1 ? PlayerRole.Sheriff : PlayerRole.Outlaw, IsLocalPlayer = i == localIndex });
            return players;
        }

        [Fact]
        public void GuessedRoleIsReadBackForTheGuesserOnly()
        {
            byte[] none = Tools.EncryptAllGuessedPlayerRoles(new byte[4 * 4]);
            byte[] guessed = Tools.SetPlayerRoleGuessed(2, 3, 4, PlayerRole.Renegade, none);

            Dictionary<int, PlayerRole> seenByGuesser = Tools.GetPlayerRoleGuessed(Players(4, 2), guessed);
            Dictionary<int, PlayerRole> seenByOther = Tools.GetPlayerRoleGuessed(Players(4, 4), guessed);

            Assert.Equal(PlayerRole.Renegade, seenByGuesser[3]);
            Assert.Equal(PlayerRole.Unknown, seenByGuesser[4]);
            // Player 1's Sheriff role shows to the guesser without any guess having been written
            // for it.
            Assert.Equal(PlayerRole.Sheriff, seenByGuesser[1]);
            Assert.Equal(PlayerRole.Unknown, seenByOther[3]);
        }
    }
}
