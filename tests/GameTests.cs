/*
 * Plays whole games through the console platform. Each test starts a fresh Game and types 1 on the
 * start page to open round one. It then types dig spots, which the game screen numbers 1 to 15
 * like the board's own spot numbers, and 16 and 17 for the bomb and shovel. The spots to dig are
 * read from board.treasureChests and board.artifact, so the tests hold for any random deal.
 * Asserts check three things: what the screen, alerts and speaker wrote for one typed line, the
 * board's fields, and the counts stored in Application.Current.Properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace SyteMex.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Input numbers of the bomb and shovel on the game screen. The platform numbers tappable
        /// views in draw order, and these two come right after the fifteen dig spots.
        /// </summary>
        const int Bomb = 16, Shovel = 17;

        /// <summary>
        /// Properties holds boxed objects, so Convert.ToInt32 reads whatever number type was
        /// stored. A key that was never stored throws instead of giving zero.
        /// </summary>
        static int Stored(string key) => Convert.ToInt32(Application.Current.Properties[key]);

        // Chest spots that don't hold the artifact, so a dig there shows a chest.
        static List<int> Chests(MainPage board) => board.treasureChests.Where(spot => spot != board.artifact).ToList();

        /// <summary>
        /// Range(1, 15) gives spots 1 to 15, and every spot without a chest is a crab. With round
        /// one's 11 chests that leaves 4 crab spots.
        /// </summary>
        static List<int> Crabs(MainPage board) => Enumerable.Range(1, 15).Except(board.treasureChests).ToList();

        /// <summary>
        /// Split on a string gives one more piece than there are matches. For example, "** a ** b"
        /// split on "**" gives 3 pieces, so the result is 2.
        /// </summary>
        static int Count(string screen, string text) => screen.Split(text).Length - 1;

        // Digs three chests and returns what the last dig wrote.
        static string WinRound(Game game)
        {
            string screen = "";
            // ToList fixes the spots before the first dig, so digs that change the board don't
            // change the loop. The artifact spot is left out, so all three digs show chests.
            foreach (int spot in Chests(game.Board).Take(3).ToList())
                screen = game.Send(spot);
            return screen;
        }

        [Fact]
        public void DiggingShowsChestsAndCrabsAndCountsThem()
        {
            using var game = new Game();
            // The first tappable on the start page is the new game choice, which opens the game
            // page.
            game.Send(1);
            MainPage board = game.Board;

            string screen = game.Send(Chests(board)[0]);
            Assert.Contains($"[{Chests(board)[0]}] treasure.png", screen);
            Assert.Contains("(sound: treasure.mp3)", screen);
            screen = game.Send(Crabs(board)[0]);
            Assert.Contains($"[{Crabs(board)[0]}] crab.png", screen);
            Assert.Contains("(sound: crab.mp3)", screen);

            // Comparing tuples checks both counts in one assert. One chest and one crab each add
            // one.
            Assert.Equal((1, 1), (board.treasure_count, board.crab_count));
            Assert.Equal((1, 1), (Stored("totalChests"), Stored("totalCrabs")));
        }

        [Fact]
        public void ThreeChestsWinTheRoundAndEachRoundHidesFewerChests()
        {
            using var game = new Game();
            game.Send(1);
            // Round one's chest count is taken before any round is won. This list ends up with one
            // entry per round, 1 to 9.
            var chests = new List<int> { game.Board.treasureChests.Count };
            for (int round = 2; round <= 9; round++)
            {
                Assert.Contains("(sound: hornpipe.mp3)", WinRound(game));
                Assert.IsType<WonPage>(game.Top);
                // The won page's content is its only tappable, and a tap on it pops just that
                // page. The game page beneath then shows the next round.
                string screen = game.Send(1);
                Assert.Contains($"Round {round}", screen);
                chests.Add(game.Board.treasureChests.Count);
            }

            // Rounds 1 to 9 hide 11, 9, 8, 7, 7, 5, 5, 4 and 4 chests. The count never rises, and
            // some rounds repeat the one before.
            Assert.Equal(new[] { 11, 9, 8, 7, 7, 5, 5, 4, 4 }, chests);
            // The loop wins rounds 1 to 8, which makes 8 wins.
            Assert.Equal(8, Stored("totalGamesWon"));
        }

        [Fact]
        public void FiveCrabsLoseTheRoundAndTheNextGameStartsAtRoundOne()
        {
            using var game = new Game();
            game.Send(1);
            WinRound(game);
            game.Send(1);
            // Round two hides 9 chests, which leaves 6 crab spots, so Take(5) always finds five.
            foreach (int spot in Crabs(game.Board).Take(5).ToList())
                game.Send(spot);
            Assert.IsType<LostPage>(game.Top);
            // The won round dug only chests, so all five stored crabs come from this round.
            Assert.Equal(5, Stored("totalCrabs"));

            // Tapping the lost page clears every modal page and returns to the start page.
            game.Send(1);
            Assert.IsType<StartPage>(game.Top);
            Assert.Empty(game.Platform.ModalStack);
            Assert.Contains("Round 1", game.Send(1));
        }

        [Fact]
        public void BombIsArmedDisarmedAndThrownAtACrab()
        {
            using var game = new Game();
            // This is stored before the game page opens, so the game page starts with one bomb in
            // its cargo.
            Application.Current.Properties["currentBombs"] = 1;
            game.Send(1);
            MainPage board = game.Board;
            List<int> crabs = Crabs(board);
            // A crab is dug first so there is a crab on the board for the bomb to be thrown at.
            game.Send(crabs[0]);

            // The first arming both shows the alert and gives the bomb's frame a border with alpha
            // above zero. The platform prints that border after the line.
            string armed = game.Send(Bomb);
            Assert.Contains("** Ahoy! Select a place to throw yer bomb!", armed);
            Assert.Contains("(border #FF000000)", armed);
            string disarmed = game.Send(Bomb);
            Assert.DoesNotContain("(border", disarmed);
            // The bomb image and its count share one grid row, which the platform joins with three
            // spaces. Disarming leaves the count at 1.
            Assert.Contains($"[{Bomb}] bomb.png   1", disarmed);
            // Arming it a second time shows no alert. The throw below proves the bomb is armed
            // again.
            Assert.DoesNotContain("** Ahoy!", game.Send(Bomb));

            string thrown = game.Send(crabs[0]);
            Assert.Contains($"[{crabs[0]}] puff.png", thrown);
            Assert.Contains("(sound: bomb.mp3)", thrown);
            Assert.Contains($"[{Bomb}] bomb.png   0", thrown);
            // Bombing the dug crab takes it back off the crab count, so the count drops from 1 to
            // 0.
            Assert.Equal(0, board.crab_count);
            Assert.Equal(0, Stored("currentBombs"));
        }

        [Fact]
        public void ShovelDigsAChestThatCountsTowardTheRound()
        {
            using var game = new Game();
            Application.Current.Properties["currentShovels"] = 1;
            game.Send(1);
            MainPage board = game.Board;

            Assert.Contains("** Ahoy! Select a place to dig fer treasure!", game.Send(Shovel));
            game.Send(Shovel);
            Assert.False(board.isShovelActive);
            // The shovel is armed again after the disarm check so the next dig uses it.
            game.Send(Shovel);

            int crab = Crabs(board)[0];
            // A shovel dig on a crab spot shows a chest, counts toward the round and uses up the
            // shovel.
            string dug = game.Send(crab);
            Assert.Contains($"[{crab}] treasure.png", dug);
            Assert.Contains($"[{Shovel}] shovel.png   0", dug);
            Assert.Equal(1, board.treasure_count);
            Assert.Equal(0, Stored("currentShovels"));

            List<int> chests = Chests(board);
            game.Send(chests[0]);
            game.Send(chests[1]);
            // The shovel's chest plus two more make the three that win the round.
            Assert.IsType<WonPage>(game.Top);
        }

        [Fact]
        public void ArtifactsGoToTheCargoOrTheTotalsThatMeHistoryShows()
        {
            using var game = new Game();
            game.Send(1);
            MainPage board = game.Board;
            var found = new List<string>();
            var alerts = "";
            // The loop deals new boards until each of the seven artifact images has been seen and
            // bombs and shovels have each been found twice. Finding them twice shows their alerts
            // appear once.
            while (found.Distinct().Count() < 7 || found.Count(a => a == "bomb.png") < 2 || found.Count(a => a == "shovel.png") < 2)
            {
                board.NewGame();
                // Only a deal whose artifact sits on a chest spot gets dug, so deals that don't
                // show an artifact are skipped.
                if (!board.treasureChests.Contains(board.artifact))
                    continue;
                alerts += game.Send(board.artifact);
                // The dug spot's image file tells which artifact was found.
                found.Add(((FileImageSource)board.FindByName<Image>($"box{board.artifact}").Source).File);
            }

            int bombs = found.Count(a => a == "bomb.png"), shovels = found.Count(a => a == "shovel.png");
            // Bombs and shovels go to both the cargo and the totals, so each stored count equals
            // the number found.
            Assert.Equal((bombs, bombs), (Stored("currentBombs"), Stored("totalBombs")));
            Assert.Equal((shovels, shovels), (Stored("currentShovels"), Stored("totalShovels")));
            Assert.Equal(1, Count(alerts, "** Avast! Ye found a bomb!"));
            Assert.Equal(1, Count(alerts, "** Shiver me timbers! Ye found a shovel!"));

            // Back closes the game page. On the start page, 3 opens the history page.
            game.Send("back");
            string history = game.Send(3);
            Assert.Contains($"Total Bombs Found   {bombs}", history);
            Assert.Contains($"Total Shovels Found   {shovels}", history);
            Assert.Contains($"Total Pyramids   {found.Count(a => a == "pyramid.png")}", history);
            Assert.Contains($"Total Elvi   {found.Count(a => a == "elvis.png")}", history);
            Assert.Contains($"Total UFOs   {found.Count(a => a == "ufo.png")}", history);
            Assert.Contains($"Total Holy Grails   {found.Count(a => a == "holygrail.png")}", history);
            Assert.Contains($"Total Anchors   {found.Count(a => a == "anchor_icon.png")}", history);
        }

        [Fact]
        public void TotalsLastFromOneLaunchToTheNext()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                // Passing a path means Dispose keeps the file, so the second launch reads the
                // totals the first one stored.
                using (var first = new Game(path))
                {
                    first.Send(1);
                    first.Send(Chests(first.Board)[0]);
                }
                using var second = new Game(path);
                Assert.Contains("Total Chests   1", second.Send(3));
            }
            finally
            {
                // Game only deletes files it named itself, so the test removes this one.
                File.Delete(path);
            }
        }

        [Fact]
        public void ADugSpotIsIgnored()
        {
            using var game = new Game();
            game.Send(1);
            int chest = Chests(game.Board)[0];
            game.Send(chest);

            // A spot already dug gives no sound and no animation, so its image keeps scale 1.0 and
            // neither count changes.
            Assert.DoesNotContain("(sound:", game.Send(chest));
            Assert.Equal(1.0, game.Board.FindByName<Image>($"box{chest}").Scale);
            Assert.Equal(1, game.Board.treasure_count);
            Assert.Equal(1, Stored("totalChests"));
        }

        [Fact]
        public void TheBombDoesNothingWithAnEmptyCargo()
        {
            using var game = new Game();
            game.Send(1);
            // The fresh properties file holds no bombs, so the tap arms nothing and shows no
            // alert.
            string screen = game.Send(Bomb);

            Assert.False(game.Board.isBombActive);
            Assert.DoesNotContain("(border", screen);
            Assert.DoesNotContain("**", screen);
        }

        [Fact]
        public void TheArtifactAndTheFirstChestFallOnEverySpot()
        {
            using var game = new Game();
            game.Send(1);
            MainPage board = game.Board;
            var artifacts = new HashSet<int>();
            var firstChests = new HashSet<int>();
            // A thousand deals are enough for each of the fifteen spots to turn up both as the
            // artifact and as the first chest.
            for (int i = 0; i < 1000; i++)
            {
                board.NewGame();
                artifacts.Add(board.artifact);
                firstChests.Add(board.treasure1);
            }

            Assert.Equal(Enumerable.Range(1, 15), artifacts.OrderBy(spot => spot));
            Assert.Equal(Enumerable.Range(1, 15), firstChests.OrderBy(spot => spot));
        }
    }
}
