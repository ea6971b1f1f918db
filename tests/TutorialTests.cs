/*
 * Plays the How To Play tutorial from the main menu, using taps and drags on screen coordinates
 * and reading the drawn sprites and labels back. Each step is moved on by tapping the screen
 * centre, (480, 272), and is checked by the text on screen. The test moves Fishosaurus into the
 * reception and then into a bedroom, checks the alerts and the harmony bar, and ends when the game
 * returns to MenuState.
 */
using System.Linq;
using Xunit;

namespace MonsterHotel.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void GregoryTeachesTheHotelUntilItEndsBackAtTheMenu()
		{
			// The using block disposes the game even if an assertion fails partway through.
			using (Game game = Game.StartAtMenu())
			{
				game.Tap(game.Screen().Sprite("ButtonHowToPlay"));
				game.Wait(5);
				game.Tap(480, 272);
				Assert.True(Says(game.Screen(), "Welcome to Monster"));

				// Each step goes on at a tap, until Fishosaurus comes through the portal.
				for (int i = 0; i < 4; i++)
					game.Tap(480, 272);
				Assert.True(GameplayTests.WaitFor(game, 10, screen => Says(screen, "friendly looking")));
				Assert.NotNull(game.Screen().Sprite("FishosaurusHappy"));
				game.Tap(480, 272);
				game.Tap(480, 272);
				// The label text holds a backslash followed by n, not a real line break, so the
				// search string matches it literally.
				Assert.True(GameplayTests.WaitFor(game, 20, screen => Says(screen, "no\\nlonger happy")));
				game.Tap(480, 272);
				game.Tap(480, 272);
				Assert.True(Says(game.Screen(), "wants\\nto go into a bedroom"));

				// Dropped back in the reception he stays unhappy; in a bedroom he turns happy and the tutorial goes on.
				GameplayTests.ScrollToTheHotel(game);
				Screen hotel = game.Screen();
				Drawn fishosaurus = hotel.Sprite("FishosaurusUnhappy");
				Drawn reception = hotel.Sprite("wallReception");
				game.Drag(fishosaurus.CenterX, fishosaurus.CenterY, reception.X + 200, reception.Y + 100, 20);
				game.Wait(10);
				hotel = game.Screen();
				Assert.True(Says(hotel, "wants\\nto go into a bedroom"));
				fishosaurus = hotel.Sprite("FishosaurusUnhappy");
				// The bedroom is the first wall sprite that is not a "wall_" piece, lies more than
				// 200 px below the reception and sits right of x = 100.
				Drawn bedroom = hotel.Items.First(i => i.Name.Contains("Rooms/wall") && !i.Name.Contains("wall_") && i.Y > reception.Y + 200 && i.X > 100);
				game.Drag(fishosaurus.CenterX, fishosaurus.CenterY, bedroom.CenterX, bedroom.Y + 100, 20);
				game.Wait(10);
				Screen happy = game.Screen();
				Assert.True(Says(happy, "Excellent, he's happy"));
				Assert.NotNull(happy.Sprite("FishosaurusHappy"));

				game.Tap(480, 272);
				game.Tap(480, 272);
				Assert.NotNull(game.Screen().Sprite("FishosaurusAngry"));
				game.Tap(480, 272);
				// All four alerts show at this step, and the next tap clears them.
				Assert.Equal(4, game.Screen().Sprites("UI/Alerts.png").Count);
				game.Tap(480, 272);
				Screen harmony = game.Screen();
				Assert.Empty(harmony.Sprites("UI/Alerts.png"));
				Assert.True(Says(harmony, "harmony rating"));
				game.Wait(120);
				// After the wait, the harmony bar's middle must have shrunk below 200 px wide.
				Assert.True(game.Screen().Sprite("HarmonyBarMid").W < 200);

				for (int i = 0; i < 6; i++)
					game.Tap(480, 272);
				Assert.True(GameplayTests.WaitFor(game, 5, screen => screen.State == "MenuState"));
			}
		}

		static bool Says(Screen screen, string words)
		{
			return screen.Labels().Any(text => text.Contains(words));
		}
	}
}
