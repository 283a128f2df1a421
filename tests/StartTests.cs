/*
 * Checks the start page's three choices, typed as 1, 2 and 3 in screen order: a new game, the
 * instructions and the history totals. It also checks that back unwinds the pages one at a time.
 * The rank tests store totalChests first and read the rank name the history page shows.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace SyteMex.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewGameOpensRoundOneWithElevenChests()
        {
            using var game = new Game();
            string screen = game.Send(1);

            Assert.Contains("Round 1", screen);
            // Distinct and the 1 to 15 range together prove eleven different spots, all on the
            // board.
            Assert.Equal(11, game.Board.treasureChests.Distinct().Count(spot => spot >= 1 && spot <= 15));
        }

        [Fact]
        public void HowToPlayOpensTheInstructions()
        {
            using var game = new Game();
            game.Send(2);

            Assert.IsType<Instructions>(game.Top);
        }

        [Fact]
        public void MeHistoryShowsTheStoredTotalsAndRanksOpenOnTheRankPicture()
        {
            using var game = new Game();
            Application.Current.Properties["totalChests"] = 3200;
            Application.Current.Properties["totalGames"] = 41;

            string screen = game.Send(3);
            // The rank picture is the history page's only tappable, so typing 1 opens the ranks
            // page.
            Assert.Contains("Rank:   Deckhand   [1] Assets/deckhand.png", screen);
            Assert.Contains("Total Games Played   41", screen);
            Assert.Contains("Total Chests   3200", screen);

            game.Send(1);
            Assert.IsType<Ranks>(game.Top);
        }

        [Fact]
        public void BackClosesThePageOnTop()
        {
            using var game = new Game();
            game.Send(3);
            game.Send(1);

            // The first back closes the ranks page and the second closes the history page.
            game.Send("back");
            Assert.IsType<Metrics>(game.Top);
            game.Send("back");
            Assert.IsType<StartPage>(game.Top);
        }

        /// <summary>
        /// Each pair sits on either side of a bound: 749 and 750 split two ranks, as do 9999 and
        /// 10000.
        /// </summary>
        [Theory]
        [InlineData(749, "Crab Farmer")]
        [InlineData(750, "Cannon Fodder")]
        [InlineData(9999, "First Mate")]
        [InlineData(10000, "Captain")]
        public void RankBoundsFollowTheChestTotal(int chests, string rank)
        {
            using var game = new Game();
            Application.Current.Properties["totalChests"] = chests;

            Assert.Contains($"Rank:   {rank}   ", game.Send(3));
        }
    }
}
