/*
 * Drives a small hotel through the Game harness, with taps and drags sent as input lines and each
 * check made on a printed screen. PlaySmallHotel, ScrollToTheHotel, SatisfyAMonster, Score and
 * WaitFor are shared with GameOverTests. Their usual order is PlaySmallHotel, then
 * ScrollToTheHotel (the first view is by the portal), then SatisfyAMonster. Points are pixels of
 * the 960x544 screen with the origin at the bottom left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace MonsterHotel.Tests
{
	public class GameplayTests
	{
		[Fact]
		public void LockedHotelsDoNothingUntilTheSaveUnlocksThem()
		{
			// With an empty save the medium and large hotels are locked, and tapping them leaves
			// the hotel select screen as it was.
			using (Game game = Game.StartAtMenu())
			{
				game.Tap(game.Screen().Sprite("ButtonPlay"));
				Screen hotels = game.Screen();
				Assert.NotNull(hotels.Sprite("ButtonLargeLocked"));
				game.Tap(hotels.Sprite("ButtonMediumLocked"));
				game.Tap(hotels.Sprite("ButtonLargeLocked"));
				Assert.Equal("HotelSelectState", game.Screen().State);
			}
			// The medium hotel is unlocked by its save key alone; large stays locked.
			using (Game game = Game.StartAtMenu("unlockedHotelmedium:true"))
			{
				game.Tap(game.Screen().Sprite("ButtonPlay"));
				Screen hotels = game.Screen();
				Assert.NotNull(hotels.Sprite("ButtonLargeLocked"));
				game.Tap(hotels.Sprite("ButtonMediumUnlocked"));
				Assert.Equal("GameplayState", game.Screen().State);
			}
		}

		[Fact]
		public void TapToStartThenMonstersArriveWithTheirWants()
		{
			using (Game game = PlaySmallHotel())
			{
				Screen screen = game.Screen();
				Assert.Null(screen.Sprite("LoadingScreenBG"));
				Assert.NotEmpty(screen.Sprites("Art/Monsters/"));
				Assert.NotEmpty(screen.Sprites("WantsBubble"));
				// Drawn keeps Tile at -1 unless the line has more than six words, so this needs a
				// fully opaque tileset icon with a tile index.
				Assert.Contains(screen.Sprites("WantsTileset"), icon => icon.Tile >= 0 && icon.Alpha == 1f);
			}
		}

		[Fact]
		public void AMonsterDraggedIntoARoomThatMeetsItsWantsTurnsHappyAndEarns()
		{
			using (Game game = PlaySmallHotel())
			{
				ScrollToTheHotel(game);
				// The score on the screen where the monster turned happy is the baseline; 90
				// frames later it must have grown.
				int before = Score(SatisfyAMonster(game));
				game.Wait(90);
				Assert.True(Score(game.Screen()) > before);
			}
		}

		[Fact]
		public void AMonsterThatIsNotHappyIsHeldAboveTheHotel()
		{
			using (Game game = PlaySmallHotel())
			{
				ScrollToTheHotel(game);
				Drawn monster = null;
				// The monster is assigned inside the condition so that it is still set after
				// WaitFor returns true; centres from 10 to 950 keep it on screen.
				Assert.True(WaitFor(game, 20, screen => (monster = screen.Sprites("Art/Monsters/").FirstOrDefault(m => !m.Name.EndsWith("Happy.png") && m.CenterX > 10 && m.CenterX < 950)) != null));
				game.Send(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} 480 300 20", monster.CenterX, monster.CenterY));
				// Two frames in a row, the finger still down.
				for (int frame = 0; frame < 2; frame++)
				{
					// Each screen request is followed by a touch at the drag's end point, and
					// another is sent after it, so the finger never lifts and the monster stays
					// held.
					Screen held = game.Screen("touch 480 300 1");
					// The held monster is the one nearest the finger, by summed x and y distance.
					Drawn dragged = held.Sprites("Art/Monsters/").OrderBy(m => Math.Abs(m.CenterX - 480) + Math.Abs(m.CenterY - 300)).First();
					// Drawn after the last brick-wall item means it is in front of the hotel.
					Assert.True(held.Items.IndexOf(dragged) > held.Items.FindLastIndex(i => i.Name.Contains("wall_brick")));
					game.Send("touch 480 300 1");
				}
			}
		}

		[Fact]
		public void DraggingTheScreenScrolls()
		{
			using (Game game = PlaySmallHotel())
			{
				// The reception wall's x tracks the scroll: an 800-pixel leftward drag must move
				// it over 300 pixels left, and the drag back over 300 to the right.
				float start = game.Screen().Sprite("wallReception").X;
				ScrollToTheHotel(game);
				float scrolled = game.Screen().Sprite("wallReception").X;
				Assert.True(scrolled < start - 300);
				game.Drag(100, 290, 900, 290, 40);
				game.Wait(30);
				Assert.True(game.Screen().Sprite("wallReception").X > scrolled + 300);
			}
		}

		[Fact]
		public void UnhappyMonstersOutOfSightLightTheAlerts()
		{
			using (Game game = PlaySmallHotel())
			{
				// The monsters walk off to the right of the first view.
				Assert.True(WaitFor(game, 60, screen => screen.Sprites("UI/Alerts.png").Any(alert => alert.X > 480)));
				ScrollToTheHotel(game);
				// Once the view is over the hotel, the alerts on the right side go out.
				Assert.DoesNotContain(game.Screen().Sprites("UI/Alerts.png"), alert => alert.X > 480);
			}
		}

		[Fact]
		public void AngryMonstersDrainTheHarmonyUntilTheGameIsOver()
		{
			using (Game game = PlaySmallHotel())
			{
				// A full harmony bar is 200 pixels wide.
				Assert.Equal(200f, game.Screen().Sprite("HarmonyBarMid").W);
				bool faded = false;
				// Polls until play leaves GameplayState, noting along the way whether any screen
				// showed the bar empty while the black fade was partway in.
				Assert.True(WaitFor(game, 500, screen =>
				{
					if (screen.State != "GameplayState")
						return true;
					Drawn fade = screen.Sprite("dotBlk");
					faded |= screen.Sprite("HarmonyBarMid").W == 0 && fade != null && fade.Alpha > 0 && fade.Alpha < 1;
					return false;
				}));
				Assert.True(faded);
				Assert.Equal("GameOverState", game.Screen().State);
			}
		}

		[Fact]
		public void PauseStopsThePlayAndItsSettingsAreSaved()
		{
			using (Game game = PlaySmallHotel())
			{
				ScrollToTheHotel(game);
				float highSpeedScroll = game.Screen().Sprite("wallReception").X;
				// The pause button sits near the bottom-left corner.
				game.Tap(55, 45);
				Screen paused = game.Screen();
				Assert.NotNull(paused.Sprite("GamePausedBG"));
				List<float> monsters = paused.Sprites("Art/Monsters/").Select(m => m.X).ToList();
				game.Wait(60);
				// Monster positions unchanged after 60 frames show that play has stopped.
				Assert.Equal(monsters, game.Screen().Sprites("Art/Monsters/").Select(m => m.X).ToList());

				game.Tap(paused.Sprite("ButtonMusic"));
				game.Tap(paused.Sprite("ButtonSFX"));
				game.Tap(paused.Sprite("DragSpeedHigh"));
				Screen settings = game.Screen();
				// One Disable overlay each for music and SFX.
				Assert.Equal(2, settings.Sprites("UI/Disable.png").Count);
				// The high-speed sprite is gone, so drag speed is now low.
				Assert.Null(settings.Sprite("DragSpeedHigh"));
				game.Tap(settings.Sprite("ButtonResume"));
				Screen resumed = game.Screen();
				Assert.Null(resumed.Sprite("GamePausedBG"));
				Assert.NotEqual(monsters, resumed.Sprites("Art/Monsters/").Select(m => m.X).ToList());

				// At low speed the same drag scrolls less.
				game.Drag(100, 290, 900, 290, 40);
				game.Wait(30);
				float back = game.Screen().Sprite("wallReception").X;
				// highSpeedScroll was taken after scrolling at the default speed; the same drag
				// back now moves the wall under 300 pixels, where DraggingTheScreenScrolls expects
				// more.
				Assert.True(back - highSpeedScroll < 300);

				game.Tap(55, 45);
				game.Tap(game.Screen().Sprite("ButtonQuit"));
				Assert.Equal("MenuState", game.Screen().State);
				game.Wait(10);
				game.Close();
			}
			string save = Game.Save();
			// These settings are saved as "True"/"False", capitalised.
			Assert.Contains("EnableMusic:False", save);
			Assert.Contains("EnableSfx:False", save);
			Assert.Contains("DragSpeedLow:True", save);
		}

		[Fact]
		public void InfoHidesAndShowsTheWants()
		{
			using (Game game = PlaySmallHotel())
			{
				Assert.NotEmpty(game.Screen().Sprites("WantsBubble"));
				// The info button near the bottom-right corner toggles the wants bubbles;
				// DisableSm marks them off.
				game.Tap(905, 45);
				Screen hidden = game.Screen();
				Assert.Empty(hidden.Sprites("WantsBubble"));
				Assert.NotNull(hidden.Sprite("DisableSm"));
				game.Tap(905, 45);
				Screen shown = game.Screen();
				Assert.NotEmpty(shown.Sprites("WantsBubble"));
				Assert.Null(shown.Sprite("DisableSm"));
			}
		}

		/// <summary>
		/// From the menu into a small hotel, past its loading screen, and a moment for the first monsters to arrive.
		/// </summary>
		internal static Game PlaySmallHotel(params string[] save)
		{
			// StartAtMenu clears the save and writes only the given lines.
			Game game = Game.StartAtMenu(save);
			game.Tap(game.Screen().Sprite("ButtonPlay"));
			game.Tap(game.Screen().Sprite("ButtonSmall"));
			// Five frames let the loading screen appear; the tap at the screen's centre then
			// starts play, and 150 frames let monsters arrive.
			game.Wait(5);
			Screen loading = game.Screen();
			Assert.Equal("GameplayState", loading.State);
			Assert.NotNull(loading.Sprite("TapToStart"));
			game.Tap(480, 272);
			game.Wait(150);
			return game;
		}

		/// <summary>
		/// From the first view, by the portal, to the hotel's left side.
		/// </summary>
		internal static void ScrollToTheHotel(Game game)
		{
			// An 800-pixel leftward drag over 40 frames, then 30 frames to settle.
			game.Drag(900, 290, 100, 290, 40);
			game.Wait(30);
		}

		/// <summary>
		/// Drags monsters that are not happy into the rooms in turn until one turns happy there; returns that screen.
		/// </summary>
		internal static Screen SatisfyAMonster(Game game)
		{
			// At most 100 attempts; attempt % rooms.Count cycles through the rooms, so a failed
			// room is followed by the next.
			for (int attempt = 0; attempt < 100; attempt++)
			{
				Screen screen = game.Screen();
				// Back walls only ("wall_" excludes pieces such as brick walls), with over 20
				// pixels showing between x 160 and 800, and below y 500. For X 700, W 200: 720 <
				// 800, so it is kept and the drop x is (700 + 800) / 2 = 750.
				List<Drawn> rooms = screen.Items.Where(i => i.Name.Contains("Rooms/wall") && !i.Name.Contains("wall_")
					&& Math.Max(i.X, 160) + 20 < Math.Min(i.X + i.W, 800) && i.Y < 500).ToList();
				Drawn monster = screen.Sprites("Art/Monsters/").FirstOrDefault(m => !m.Name.EndsWith("Happy.png") && m.CenterX > 10 && m.CenterX < 950);
				if (monster == null)
				{
					// No unhappy monster on screen: 120 frames for more to arrive.
					game.Wait(120);
					continue;
				}
				Drawn room = rooms[attempt % rooms.Count];
				float x = (Math.Max(room.X, 160) + Math.Min(room.X + room.W, 800)) / 2;
				// 120 pixels up from the room's bottom, capped at 530 to stay on the 544-high
				// screen.
				float y = Math.Min(room.Y + 120, 530);
				game.Drag(monster.CenterX, monster.CenterY, x, y, 20);
				game.Wait(10);
				Screen after = game.Screen();
				Drawn dropped = after.Sprites("Art/Monsters/").OrderBy(m => Math.Abs(m.CenterX - x) + Math.Abs(m.CenterY - y)).First();
				// Success needs the happy image, with its centre inside the room's width and its
				// bottom at or above the room's.
				if (dropped.Name.EndsWith("Happy.png") && dropped.CenterX > room.X && dropped.CenterX < room.X + room.W && dropped.Y >= room.Y)
					return after;
			}
			Assert.Fail("no monster was made happy");
			return null;
		}

		internal static int Score(Screen screen)
		{
			// The score is the first label of exactly five digits; "00120" gives 120.
			return int.Parse(screen.Labels().First(text => text.Length == 5 && text.All(char.IsDigit)));
		}

		/// <summary>
		/// Looks at the screen every second, at most this many times, until the condition holds.
		/// </summary>
		internal static bool WaitFor(Game game, int seconds, Func<Screen, bool> condition)
		{
			for (int i = 0; i < seconds; i++)
			{
				if (condition(game.Screen()))
					return true;
				// A screen costs two frames, so each round is 60 frames.
				game.Wait(58);
			}
			return false;
		}
	}
}
