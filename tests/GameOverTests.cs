/*
 * Plays a small hotel to its game-over screen and checks what follows: the results counting up,
 * the unlock and trophy screens in turn, and what reaches the save and the leaderboard. Each test
 * seeds the save with "xp:9999", satisfies one monster so that coins are earned, then polls with
 * GameplayTests.WaitFor until GameOverState. Stats reads the result labels by their x position.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace MonsterHotel.Tests
{
	public class GameOverTests
	{
		[Fact]
		public void ResultsCountUpThenTheUnlockAndTrophyShowAndAllIsSaved()
		{
			int coins;
			using (Game game = GameplayTests.PlaySmallHotel("xp:9999"))
			{
				GameplayTests.ScrollToTheHotel(game);
				GameplayTests.SatisfyAMonster(game);
				Assert.True(GameplayTests.WaitFor(game, 600, screen => screen.State == "GameOverState"));

				// After 90 frames the count-up is still running, and the continue button is drawn
				// at half alpha; 540 frames later it is fully opaque.
				game.Wait(90);
				Screen counting = game.Screen();
				Assert.Equal(0.5f, counting.Sprite("ButtonContinue").Alpha);
				game.Wait(540);
				Screen counted = game.Screen();
				Assert.Equal(1f, counted.Sprite("ButtonContinue").Alpha);

				// The time counts up first, then the coins, then the XP.
				Assert.NotEqual(Stats(counting)[0], Stats(counted)[0]);
				// The coins still read 0 here because the time counts first.
				Assert.Equal("0", Stats(counting)[1]);
				// The final coin count is kept for the save and leaderboard checks after the game
				// has ended.
				coins = int.Parse(Stats(counted)[1]);
				Assert.True(coins > 0);
				// The next rank is expected 20000 XP out, so with 120 coins the label would read
				// "Rank 2/10 In 9881".
				Assert.Contains("Rank 2/10 In " + (20000 - 9999 - coins), counted.Labels());

				game.Tap(counted.Sprite("ButtonContinue"));
				game.Wait(130);
				Screen unlock = game.Screen();
				Assert.Contains("The Bar", unlock.Labels());
				Assert.Equal(1f, unlock.Sprite("unlockBar").Alpha);

				// The taps reuse the button's place on the counted screen, so the button is
				// expected to stay there on the unlock and trophy screens.
				game.Tap(counted.Sprite("ButtonContinue"));
				game.Wait(130);
				Screen trophy = game.Screen();
				Assert.Equal(1f, trophy.Sprite("unlockTrophy").Alpha);
				Assert.Contains(trophy.Labels(), text => text.Contains("You got a high score!"));
				// The trophy replaces the unlock, so the bar's sprite is no longer drawn.
				Assert.Null(trophy.Sprite("unlockBar"));

				game.Tap(counted.Sprite("ButtonContinue"));
				Assert.Equal("MenuState", game.Screen().State);
				game.Wait(10);
				game.Close();
			}

			string save = Game.Save();
			// Coins become XP: 120 coins would give "xp:10119".
			Assert.Contains("xp:" + (9999 + coins), save);
			Assert.Contains("unlockedRoombar:true", save);
			// Restart keeps the save that StartAtMenu would have cleared.
			using (Game game = Game.Restart())
			{
				game.Tap(game.Screen().Sprite("ButtonLeaderboard"));
				game.Wait(20);
				// The new score heads the scores column.
				Assert.Equal("" + coins, LeaderboardTests.Column(game.Screen(), 600)[0]);
			}
		}

		[Fact]
		public void AnUnlockWithoutAHighScoreIsShownAsAnUnlockAlone()
		{
			// All ten small-hotel slots hold 99999, so this run's coins cannot place, and the
			// unlock shows without high-score text.
			List<string> save = new List<string> { "xp:9999" };
			for (int i = 0; i < 10; i++)
			{
				save.Add("ld.small.name." + i + ":Best");
				save.Add("ld.small.score." + i + ":99999");
			}
			using (Game game = GameplayTests.PlaySmallHotel(save.ToArray()))
			{
				GameplayTests.ScrollToTheHotel(game);
				GameplayTests.SatisfyAMonster(game);
				Assert.True(GameplayTests.WaitFor(game, 600, screen => screen.State == "GameOverState"));
				// 630 frames cover the whole count-up, as 90 plus 540 did above.
				game.Wait(630);
				game.Tap(game.Screen().Sprite("ButtonContinue"));
				game.Wait(130);
				Screen unlock = game.Screen();
				Assert.Contains("The Bar", unlock.Labels());
				Assert.Contains(unlock.Labels(), text => text.Contains("You have unlocked:"));
				Assert.DoesNotContain(unlock.Labels(), text => text.Contains("high score"));
			}
		}

		// The time taken and the coins, as their labels show them.
		static string[] Stats(Screen screen)
		{
			// Labels at x 390, top first: index 0 is the time and index 1 the coins.
			return screen.Items.Where(i => i.Kind == "label" && i.X == 390).OrderByDescending(i => i.Y).Select(i => i.Name).ToArray();
		}
	}
}
