/*
 * Builds the state a launched game starts from: seat 1 is a local player, the other seats are AI,
 * then comes an initialization event with a seed (a debug one when cards to pick are given) and a
 * four-card draw per seat. The theory has the engine replay that state for four to eight seats. It
 * checks that roles, distinct characters, life and hands follow the rules, and that every card of
 * the data deck is in either a hand or the pile.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using Assets.Code.Manager;
using Assets.Code.Model;
using RentaBex.Bang.Logic.Engine;
using Xunit;

namespace Bang.Tests
{
    public class ContentTests : GameTest
    {
        /// <summary>The state that LocalCreateGamePanel.LaunchGame builds: the init event, then four cards a seat.</summary>
        internal static BangGameState LaunchedGame(int seats, int seed, params DataCard[] cardsToPick)
        {
            var state = new BangGameState { CreationDateTime = 1700000000 };
            var parameters = new List<PlayerParameter> { new PlayerParameter(null, "Ann", PlayerType.Local) };
            // Seat 1 is the local player and the rest are AI; with seats = 4 there are three AI
            // players.
            for (int i = 1; i < seats; i++)
                parameters.Add(new PlayerParameter(null, string.Empty, PlayerType.AIEasy));
            // Seats are numbered from 1, so parameters[i] gets seat i + 1, matching the player IDs
            // used by the draw events.
            for (int i = 0; i < parameters.Count; i++)
                state.PlayerSeats.Add(parameters[i].ToPlayerSeat(i + 1));
            // The tutorial's init event: the same deal, with the first cards drawn chosen
            state.Events.Add(cardsToPick.Length == 0
                ? new GameInitializationEvent(1, parameters, seed)
                : new DebugGameInitializationEvent(1, parameters, seed) { CardsToPick = cardsToPick.ToList() });
            for (int i = 0; i < parameters.Count; i++)
                state.Events.Add(new DrawCardEvent(i + 1, 4, null));
            return state;
        }

        [Theory]
        [InlineData(4, 2, 0, 1)]
        [InlineData(5, 2, 1, 1)]
        [InlineData(6, 3, 1, 1)]
        [InlineData(7, 3, 2, 1)]
        [InlineData(8, 3, 2, 2)]
        public void DealFromTheGlobalManagerFollowsTheRules(int seats, int outlaws, int deputies, int renegades)
        {
            PersistenceManager.Init();
            var engine = new BangGameEngine();
            BangGameState state = LaunchedGame(seats, 1234);

            List<Player> players = engine.GetPlayers(state);

            Assert.Equal(seats, players.Count);
            Assert.Single(players, p => p.Role == PlayerRole.Sheriff);
            Assert.Equal(outlaws, players.Count(p => p.Role == PlayerRole.Outlaw));
            Assert.Equal(deputies, players.Count(p => p.Role == PlayerRole.DeputySheriff));
            Assert.Equal(renegades, players.Count(p => p.Role == PlayerRole.Renegade));
            Assert.Equal(seats, players.Select(p => p.DataCharacter.KeyName).Distinct().Count());
            foreach (Player player in players)
            {
                // The sheriff has one life above the character's: a character with 4 life gives a
                // sheriff 5 and any other role 4.
                int bonus = player.Role == PlayerRole.Sheriff ? 1 : 0;
                Assert.Equal(player.DataCharacter.Life + bonus, player.Life);
                Assert.Equal(player.Life, player.MaxLife);
                Assert.Equal(4, engine.Computation.PlayerCardsInHand[player].Count);
            }

            List<DataCard> deck = DataManager.Instance.DataCards;
            Assert.Equal(120, deck.Sum(d => d.Quantity));
            // The pile keeps the cards not dealt: with 5 seats, 120 - 20 = 100 remain.
            Assert.Equal(120 - 4 * seats, engine.Computation.CardsIndexInPile.Count);
            // Hand entries hold indexes into DataCardsInPile, so they are mapped back to data
            // cards for the comparison.
            List<DataCard> dealt = players.SelectMany(p => engine.Computation.PlayerCardsInHand[p]).Select(cit => engine.Computation.DataCardsInPile[cit.Index]).ToList();
            List<DataCard> pile = engine.Computation.CardsIndexInPile.Select(i => engine.Computation.DataCardsInPile[i]).ToList();
            // Each data card's quantity must be split exactly between the pile and the hands, so
            // the deal neither loses nor duplicates a card.
            foreach (DataCard card in deck)
                Assert.Equal(card.Quantity, pile.Count(d => d == card) + dealt.Count(d => d == card));
        }
    }
}
