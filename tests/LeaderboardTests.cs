/*
 * Seeds the save with entries keyed "ld.<size>.name.<i>" and "ld.<size>.score.<i>" and checks the
 * table for each hotel size. Column picks the labels at one exact x, top row first: names are at
 * 250 and scores at 600.
 */
using System.Linq;
using Xunit;

namespace MonsterHotel.Tests
{
	public class LeaderboardTests
	{
		[Fact]
		public void ShowsTheTenBestScoresOfEachHotelSize()
		{
			using (Game game = Game.StartAtMenu("ld.small.name.0:Ann", "ld.small.score.0:300", "ld.small.name.1:Bob", "ld.small.score.1:200",
				"ld.medium.name.0:Cy", "ld.medium.score.0:50"))
			{
				game.Tap(game.Screen().Sprite("ButtonLeaderboard"));
				game.Wait(20);
				Screen small = game.Screen();
				// Ten rows, with "-" in each empty slot.
				Assert.Equal(new[] { "Ann", "Bob", "-", "-", "-", "-", "-", "-", "-", "-" }, Column(small, 250));
				Assert.Equal(new[] { "300", "200", "-", "-", "-", "-", "-", "-", "-", "-" }, Column(small, 600));

				game.Tap(small.Sprite("ButtonMediumLB"));
				game.Wait(30);
				Assert.Equal(new[] { "Cy", "-", "-", "-", "-", "-", "-", "-", "-", "-" }, Column(game.Screen(), 250));

				// The tabs are tapped at their places on the first screen, so they are expected to
				// stay put.
				game.Tap(small.Sprite("ButtonLargeLB"));
				game.Wait(30);
				Screen large = game.Screen();
				Assert.All(Column(large, 600), score => Assert.Equal("-", score));
				// The yellow large button marks the selected tab.
				Assert.NotNull(large.Sprite("ButtonLargeYellow"));

				game.Tap(small.Sprite("ButtonBack"));
				Assert.Equal("MenuState", game.Screen().State);
			}
		}

		// A column of the table, from the top.
		internal static string[] Column(Screen screen, float x)
		{
			return screen.Items.Where(i => i.Kind == "label" && i.X == x).OrderByDescending(i => i.Y).Select(i => i.Name).ToArray();
		}
	}
}
