/*
 * Checks card rules against the local gameplay logic alone. Each test launches a seeded game with
 * chosen opening hands, then appends events in the order a card's actions would, and reads back
 * lives, hands, ranges and discards. Launch fills the shared _logic field, installs it in
 * GameplayManager and starts seat 1's turn. Turn switches the current seat, appends a
 * start-of-turn event and refreshes the players, so every check sees the state rebuilt from all
 * events so far.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.Model.Cards.CardBehaviours;
using RentaBex.Bang.Logic.Engine;
using RentaBex.Bang.Logic.Gameplay;
using Xunit;

namespace Bang.Tests
{
    /// <summary>
    /// The rules the cards rest on, at the engine level: the local logic on a launched game, its events appended
    /// the way its actions append them and the state recomputed. (The logic's turns and the board need the game scene.)
    /// </summary>
    public class RulesTests : GameTest
    {
        /// <summary>
        /// Set by Launch and read by every other helper, so each test must call Launch first.
        /// </summary>
        private BangLocalGameplayLogic _logic;

        /// <summary>
        /// Looks up card data by key name; Find gives null for a key that matches nothing.
        /// </summary>
        private static DataCard Data(string keyName) => DataManager.Instance.DataCards.Find(d => d.KeyName == keyName);

        /// <summary>A launched game whose first cards dealt are the given ones (four a seat), at the start of seat 1's turn.</summary>
        private void Launch(int seats, int seed, params string[] hands)
        {
            // Persistence is initialised before its object is passed to the logic's constructor.
            PersistenceManager.Init();
            // Keys are dealt in seat order: with 16 keys and 4 seats, keys 0-3 go to seat 1, keys
            // 4-7 to seat 2, and so on, as the tests below rely on.
            var state = ContentTests.LaunchedGame(seats, seed, hands.Select(Data).ToArray());
            _logic = new BangLocalGameplayLogic(PersistenceManager.Persistence) { GameEngine = new BangGameEngine(), GameState = state };
            // The logic is kept both in _logic and in GameplayManager, the global slot the other
            // test files also fill before they drive the engine.
            GameplayManager.GameplayLogic = _logic;
            Turn(1);
        }

        private void Turn(int seat)
        {
            // Seats are numbered from 1 while PlayerSeats is a zero-based list, so seat 2 is
            // PlayerSeats[1].
            _logic.CurrentPlayerSeat = _logic.GameState.PlayerSeats[seat - 1];
            // The start-of-turn event is appended before RefreshPlayers, so the refreshed players
            // include it; switching seats this way is how a targeted player is given the chance to
            // answer.
            _logic.CreateEventStartPlayerTurn();
            _logic.RefreshPlayers();
        }

        /// <summary>
        /// Returns the first card with that key among the seat's cards, or null if there is none.
        /// </summary>
        private Card InHand(int seat, string keyName) => _logic.GetPlayerCards(seat).Find(c => c.DataCard.KeyName == keyName);

        /// <summary>
        /// Sorted player indexes, so a list compares equal whatever order the logic returns the
        /// players in.
        /// </summary>
        private List<int> InRange(Card card) => _logic.GetPlayersInRange(card).Select(p => p.Index).OrderBy(i => i).ToList();

        /// <summary>
        /// Single throws unless exactly one card comes back, so this also checks that one discard
        /// is reported.
        /// </summary>
        private DataCard LastDiscarded() => _logic.GetLastDiscardedCard().Single().DataCard;

        [Fact]
        public void BangOnAPlayerInRangeCostsALifeUnlessAMissedAnswersIt()
        {
            // Seat 1 holds two Bang!s, seat 2 a Missed!, and seat 4 Indians and Duels but no
            // Missed!; with four seats, seats 2 and 4 sit next to seat 1, and seat 3 is out of
            // range.
            Launch(4, 11, "BANG", "BANG", "STAGECOACH", "BEER", "MISSED", "BEER", "PANIC", "MUSTANG",
                "GATLING", "SALOON", "WELLS_FARGO", "GENERAL_STORE", "INDIANS", "INDIANS", "DUEL", "DUEL");
            // Lives are read up front, so the checks compare against the starting values rather
            // than fixed numbers.
            int lifeOf2 = _logic.GetPlayer(2).Life, lifeOf4 = _logic.GetPlayer(4).Life;

            Card bang = InHand(1, "BANG");
            Assert.True(bang.IsAvailable);
            Assert.Equal(new List<int> { 2, 4 }, InRange(bang));
            // The Bang!'s single action on its target is an avoidable life loss; its IndexAction
            // and Quantity feed the events below.
            var loseLife = (TargetLoseLife)bang.GetBehaviourOfType<PutCardOnPlayer>().Actions.Single();
            Assert.True(loseLife.CanBeAvoid);

            // Seat 2 answers with its Missed!
            _logic.CreateEventPlayCardOnPlayer(2, bang, true);
            // The turn end names the action index and target seat 2, after which Turn(2) makes
            // seat 2 current so it can answer.
            _logic.CreateEventTurnEnded(1, loseLife.IndexAction, new[] { 2 });
            Turn(2);
            // Seat 2 holds MISSED, BEER, PANIC and MUSTANG, and Assert.Single checks that only the
            // Missed! counts as a counter-attack.
            List<Card> counters = _logic.GetPlayerCards(2, CardZone.All, TypeCard.All, CardContext.CounterAttack).FindAll(c => c.Is<CounterAttack>());
            Assert.Equal("MISSED", Assert.Single(counters).DataCard.KeyName);
            _logic.CreateEventDiscardCards(counters, 2);
            Turn(1);
            // Ending the action back on seat 1 closes the Bang! with no life change, because it
            // was answered.
            _logic.CreateEventEndOfAction();
            Assert.Equal(lifeOf2, _logic.GetPlayer(2).Life);
            // Seat 2 started with four cards and discarded one, leaving 3.
            Assert.Equal(3, _logic.GetPlayer(2).CountCardsInHand);
            // The newest discard comes first: the Missed! was discarded after the Bang! was
            // played.
            Assert.Equal(new[] { "MISSED", "BANG" }, _logic.GetLastDiscardedCard(2).Select(c => c.DataCard.KeyName));

            // one Bang! a turn; at seat 1's next turn, seat 4 has no answer: it loses the action's life
            Assert.False(InHand(1, "BANG").IsAvailable);
            // A turn end with -1, -1 and no targets is a plain end of turn; seat 1's new turn
            // makes its second Bang! playable again.
            _logic.CreateEventTurnEnded(-1, -1, null);
            Turn(1);
            bang = InHand(1, "BANG");
            Assert.True(bang.IsAvailable);
            _logic.CreateEventPlayCardOnPlayer(4, bang, true);
            _logic.CreateEventTurnEnded(1, loseLife.IndexAction, new[] { 4 });
            Turn(4);
            Assert.DoesNotContain(_logic.GetPlayerCards(4, CardZone.All, TypeCard.All, CardContext.CounterAttack), c => c.Is<CounterAttack>());
            // With no counter-attack, the test applies the loss itself: a Quantity of 1 takes seat
            // 4 from lifeOf4 to lifeOf4 - 1.
            _logic.CreateEventPlayerChangeLife(4, -loseLife.Quantity);
            Assert.Equal(lifeOf4 - 1, _logic.GetPlayer(4).Life);
        }

        [Fact]
        public void AfterLosingItsOwnDuelThePlayerAimsItsNextCardAtThePlayerItChose()
        {
            // Seat 1 holds the Duel and the Jail, and seat 2 holds the Bang! it answers the Duel
            // with.
            Launch(4, 11, "DUEL", "JAIL", "STAGECOACH", "BEER", "BANG", "BEER", "PANIC", "MUSTANG",
                "GATLING", "SALOON", "WELLS_FARGO", "GENERAL_STORE", "INDIANS", "INDIANS", "DUEL", "DUEL");

            // seat 2 answers the Duel with a Bang!, seat 1 has none and loses a life: the Duel is over
            _logic.CreateEventPlayCardOnPlayer(2, InHand(1, "DUEL"), true);
            _logic.CreateEventTurnEnded(1, 0, new[] { 2 });
            Turn(2);
            _logic.CreateEventDiscardCard(InHand(2, "BANG"), 2);
            // Seat 2's answer hands the Duel back to seat 1 with another turn end naming seat 1.
            _logic.CreateEventTurnEnded(1, 0, new[] { 1 });
            Turn(1);
            _logic.CreateEventPlayerChangeLife(1, -1);
            _logic.CreateEventEndOfAction();

            // The Jail played on seat 3 must mark seat 3 as the target, with no target left on
            // seat 1 from the Duel.
            _logic.CreateEventPlayCardOnPlayer(3, InHand(1, "JAIL"), false);
            Assert.True(_logic.GetPlayer(3).IsTargetPlayer);
            Assert.False(_logic.GetPlayer(1).IsTargetPlayer);
        }

        [Fact]
        public void BangCannotReachAPlayerOutOfRange()
        {
            // With five seats, seats 2 and 5 are at distance 1 from seat 1 and seats 3 and 4 at
            // distance 2.
            Launch(5, 11, "BANG", "SCHOFIELD", "STAGECOACH", "BEER", "MUSTANG", "BEER", "BEER", "BEER");
            Card bang = InHand(1, "BANG");

            Assert.Equal(new List<int> { 2, 5 }, InRange(bang));

            // a Mustang on seat 2 puts it at distance 2, out of the Colt .45's reach
            Turn(2);
            // The Mustang goes into seat 2's reserve during seat 2's own turn, and then seat 1
            // resumes.
            _logic.CreateEventPutCardInReserve(InHand(2, "MUSTANG"));
            Turn(1);
            Assert.Equal(new List<int> { 5 }, InRange(InHand(1, "BANG")));

            // the Schofield reaches 2
            _logic.CreateEventPutCardInReserve(InHand(1, "SCHOFIELD"));
            // With a reach of 2, every other seat qualifies: seat 2 at 1 + 1 for its Mustang, and
            // seats 3 and 4 at 2.
            Assert.Equal(new List<int> { 2, 3, 4, 5 }, InRange(InHand(1, "BANG")));
        }

        [Fact]
        public void BeerHealsButNotAboveTheMaximum()
        {
            Launch(4, 11, "BEER", "BEER", "STAGECOACH", "STAGECOACH");
            Player player = _logic.GetPlayer(1);
            // At full life the Beer is unavailable, so one life is taken first.
            Assert.False(InHand(1, "BEER").IsAvailable);

            _logic.CreateEventPlayerChangeLife(1, -1);
            Card beer = InHand(1, "BEER");
            Assert.True(beer.IsAvailable);
            var gainLife = (TargetGainLife)beer.GetBehaviourOfType<PutCardOnTable>().Actions.Single();
            _logic.CreateEventPlayCard(1, beer);
            // The heal is applied by the test after the play, using the action's own Quantity.
            _logic.CreateEventPlayerChangeLife(1, gainLife.Quantity);
            _logic.CreateEventEndOfAction();
            Assert.Equal(player.MaxLife, _logic.GetPlayer(1).Life);
            Assert.Equal("BEER", LastDiscarded().KeyName);

            // Back at MaxLife, the Beer is unavailable again, and a further gain is capped at
            // MaxLife.
            Assert.False(InHand(1, "BEER").IsAvailable);
            _logic.CreateEventPlayerChangeLife(1, gainLife.Quantity);
            Assert.Equal(player.MaxLife, _logic.GetPlayer(1).Life);
        }

        [Fact]
        public void JailAndDynamiteDrawAtTheStartOfTheTurn()
        {
            Launch(4, 11, "JAIL", "BEER", "BEER", "BEER", "DYNAMITE", "BEER", "BEER", "BEER");
            // The scenario relies on seat 2 not being the Sheriff under seed 11, and this check
            // pins that.
            Assert.NotEqual(PlayerRole.Sheriff, _logic.GetPlayer(2).Role);

            // seat 1 jails seat 2, as the Jail's actions do
            Card jail = InHand(1, "JAIL");
            Assert.Contains(2, InRange(jail));
            _logic.CreateEventPlayCardOnPlayer(2, jail, false);
            // Moving the card into seat 2's reserve and then recording the jail movement follows
            // the order the Jail's actions use.
            _logic.CreateEventGiveCard(jail, CardZone.Reserve, 2);
            _logic.CreateEventJailMovement(2, Assets.Code.Domain.Events.JailEvent.JailMovementType.Jail);
            _logic.CreateEventEndOfAction();
            Assert.True(_logic.GetPlayer(2).IsInJail);

            // seat 2 lays its Dynamite, and at its next turn both draw, the Dynamite first
            Turn(2);
            _logic.CreateEventPutCardInReserve(InHand(2, "DYNAMITE"));
            // A second Turn(2) starts a new turn for seat 2, which is when the start-of-turn cards
            // in its reserve are drawn for.
            Turn(2);
            List<Card> startOfTurn = _logic.GetPlayerCards(2, CardZone.Reserve).FindAll(c => c.GetBehaviourOfType<StartOfTurn>() != null);
            // The comparer puts the Dynamite before the Jail, the order they are drawn in.
            startOfTurn.Sort(new StartOfTurnCardComparer());
            Assert.Equal(new[] { "DYNAMITE", "JAIL" }, startOfTurn.Select(c => c.DataCard.KeyName));

            foreach (Card card in startOfTurn)
            {
                var draw = (SlotMachine)card.GetBehaviourOfType<StartOfTurn>().Actions.Single();
                // The next random card is read before the slot-machine draw, so the test can check
                // that the draw discards exactly that card, with its point and value.
                Card drawn = _logic.GetNextRandomCard();
                _logic.CreateEventDrawCardSlotMachine(2);
                Assert.Same(drawn.DataCard, LastDiscarded());
                Assert.Equal(_logic.GetLastDiscardedCard().Single().Point, drawn.Point);
                Assert.Equal(_logic.GetLastDiscardedCard().Single().Value, drawn.Value);
                // Each draw carries actions for both outcomes; which outcome runs is not exercised
                // here.
                Assert.NotEmpty(draw.ActionsSuccess);
                Assert.NotEmpty(draw.ActionsFailure);
            }
        }

        [Fact]
        public void TheLastSeatPrecedesTheFirstAndTheProgressionAskedTwiceIsTheSame()
        {
            // No hands are given, so the deal comes from the seed alone.
            Launch(4, 11);

            // Seating wraps around, so seat 4 is the player before seat 1.
            Assert.True(_logic.GetPlayer(4).IsPreviousPlayer);
            Assert.Equal(_logic.GetProgressionValue(1f), _logic.GetProgressionValue(1f));
        }

        [Fact]
        public void PlayerAtZeroLifeDiesAndTheRolesDecideWhoWins()
        {
            // With five seats, the Single calls below expect one Sheriff, one Deputy and one
            // Renegade, which leaves two Outlaws.
            Launch(5, 11);
            List<Player> players = _logic.GetPlayers();
            Player sheriff = players.Single(p => p.Role == PlayerRole.Sheriff);
            Player deputy = players.Single(p => p.Role == PlayerRole.DeputySheriff);
            Player renegade = players.Single(p => p.Role == PlayerRole.Renegade);
            List<Player> outlaws = players.FindAll(p => p.Role == PlayerRole.Outlaw);

            foreach (Player outlaw in outlaws)
                _logic.CreateEventPlayerChangeLife(outlaw.Index, -outlaw.Life);
            Assert.All(outlaws, o => Assert.True(_logic.GetPlayer(o.Index).IsDead));
            // Dead players no longer appear in the distance table.
            Assert.DoesNotContain(_logic.GetAllPlayersDistances(false, false), d => outlaws.Any(o => o.Index == d.Item1.Index));

            // The dead Outlaws are still listed as winners of an Outlaw game over, which is why
            // Winners merges the alive and dead lists.
            Assert.Equal(new[] { deputy.Index, sheriff.Index }.OrderBy(i => i), Winners(GameOverType.SheriffAndDeputy));
            Assert.Equal(outlaws.Select(o => o.Index).OrderBy(i => i), Winners(GameOverType.Outlaw));
            _logic.CreateEventPlayerChangeLife(deputy.Index, -deputy.Life);
            _logic.CreateEventPlayerChangeLife(sheriff.Index, -sheriff.Life);
            // With the Deputy and Sheriff also dead, the Renegade is the only winner of a Renegade
            // game over.
            Assert.Equal(new[] { renegade.Index }, Winners(GameOverType.Renegade));
        }

        /// <summary>
        /// Merges the alive and dead winners and sorts their indexes; the last two lists that
        /// GetGameOverPlayersLists fills are discarded.
        /// </summary>
        private IEnumerable<int> Winners(GameOverType gameOverType)
        {
            var winnersAlive = new List<Player>();
            var winnersDead = new List<Player>();
            _logic.GetGameOverPlayersLists(gameOverType, winnersAlive, winnersDead, new List<Player>(), new List<Player>());
            return winnersAlive.Concat(winnersDead).Select(p => p.Index).OrderBy(i => i);
        }
    }
}
