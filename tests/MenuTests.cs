/*
 * Checks the menu from a fresh save: start-up loading, which taps open which screens, the music
 * toggle across a restart, and the credits overlay.
 */
using System.Linq;
using Xunit;

namespace MonsterHotel.Tests
{
	public class MenuTests
	{
		[Fact]
		public void StartLoadsEverythingThenOpensTheMenu()
		{
			using (Game game = Game.StartAtMenu())
			{
				// Closing the input makes the app exit with code 0.
				Assert.Equal(0, game.Close());
				// Every Defined texture, music or sound line must be matched by a Loaded line;
				// only the counts are compared.
				int defined = game.Output.Count(line => line.StartsWith("DEBUG: Defined texture") || line.StartsWith("DEBUG: Defined music") || line.StartsWith("DEBUG: Defined sound"));
				Assert.Equal(defined, game.Output.Count(line => line.StartsWith("DEBUG: Loaded")));
				Assert.DoesNotContain(game.Output, line => line.Contains("ERROR"));
			}
		}

		[Fact]
		public void ButtonsOpenTheirScreensAndTapsBesideThemDoNothing()
		{
			using (Game game = Game.StartAtMenu())
			{
				Screen menu = game.Screen();
				// Taps beside the buttons; the items then match the first screen's names, places
				// and alphas in order, so nothing changed.
				game.Tap(100, 272);
				game.Tap(480, 480);
				game.Tap(480, 190);
				game.Tap(700, 150);
				Screen after = game.Screen();
				Assert.Equal("MenuState", after.State);
				Assert.Equal(menu.Items.Select(i => i.Name + i.X + i.Y + i.Alpha), after.Items.Select(i => i.Name + i.X + i.Y + i.Alpha));

				// The menu's buttons are tapped at their first places after each return.
				game.Tap(menu.Sprite("ButtonLeaderboard"));
				Screen leaderboard = game.Screen();
				Assert.Equal("LeaderboardState", leaderboard.State);
				game.Tap(leaderboard.Sprite("ButtonBack"));
				Assert.Equal("MenuState", game.Screen().State);

				game.Tap(menu.Sprite("ButtonPlay"));
				Screen hotels = game.Screen();
				Assert.Equal("HotelSelectState", hotels.State);
				game.Tap(hotels.Sprite("ButtonBack"));
				Assert.Equal("MenuState", game.Screen().State);

				game.Tap(menu.Sprite("ButtonHowToPlay"));
				Assert.Equal("TutorialState", game.Screen().State);
			}
		}

		[Fact]
		public void MusicOffIsSavedAndComesBackOn()
		{
			using (Game game = Game.StartAtMenu())
			{
				Screen menu = game.Screen();
				// No Disable overlay means music is on.
				Assert.Null(menu.Sprite("UI/Disable.png"));
				game.Tap(menu.Sprite("ButtonMusic"));
				Assert.Equal(1f, game.Screen().Sprite("UI/Disable.png").Alpha);
				game.Wait(10);
				Assert.Equal(0, game.Close());
			}
			Assert.Contains("EnableMusic:False", Game.Save());

			using (Game game = Game.Restart())
			{
				Screen menu = game.Screen();
				// The restarted game reads the saved setting, so music starts off.
				Assert.Equal(1f, menu.Sprite("UI/Disable.png").Alpha);
				game.Tap(menu.Sprite("ButtonMusic"));
				Assert.Null(game.Screen().Sprite("UI/Disable.png"));
				game.Wait(10);
				game.Close();
			}
			Assert.Contains("EnableMusic:True", Game.Save());
		}

		[Fact]
		public void InfoShowsTheCreditsAndBackHidesThem()
		{
			using (Game game = Game.StartAtMenu())
			{
				Screen menu = game.Screen();
				Assert.Null(menu.Sprite("creditsBack"));
				game.Tap(menu.Sprite("InfoButton"));
				Screen credits = game.Screen();
				Assert.Equal(1f, credits.Sprite("creditsBack").Alpha);

				// Under the credits the menu's buttons don't answer.
				game.Tap(menu.Sprite("ButtonPlay"));
				Assert.Equal("MenuState", game.Screen().State);

				// Back closes the credits, and its own button goes with them.
				game.Tap(credits.Sprite("ButtonBack"));
				Screen back = game.Screen();
				Assert.Null(back.Sprite("creditsBack"));
				Assert.Null(back.Sprite("ButtonBack"));
			}
		}
	}
}
