/*
 * Checks single game rules by calling the game's own classes directly, with no running game loop.
 * A static constructor loads the gameplay resources once, so every test can build buttons,
 * sprites, rooms and monsters that look up textures by name. Helper methods turn screen points
 * into device touches and feed them frame by frame to a Gesture, alone or through a Button. Some
 * tests change the singleton managers for resources, sound, stats and saves, and no test resets
 * them, so tests that read those managers can see what earlier tests left there.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RalveBex.Framework;
using RalveBex.Harmony;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;
using Button = RalveBex.Framework.UI.Button;
using SpriteT = RalveBex.Framework.UI.SpriteT;

namespace MonsterHotel.Tests
{
	/// <summary>
	/// The rules the jobs rest on, run in this process on the game's own classes.
	/// </summary>
	public class RuleTests
	{
		static RuleTests()
		{
			// The gameplay group has to be defined before it can be loaded. Loading it here,
			// before any test runs, gives every test the textures it names.
			Globals.GetInstance().DefineGameplayLoadGroup();
			ResourceManager.GetInstance().LoadGameResources("gameplay", false);
		}

		[Fact]
		public void AGestureIsATapAHoldOrADrag()
		{
			// Each frame is 0.1 s. A 10 px move and then a release still counts as a tap, but a 30
			// px move ends as a completed drag.
			Assert.Equal(Gesture.GestureType.Tap, Play(0.1f, Finger(100, 100), Finger(110, 100), None()).Type);
			Assert.Equal(Gesture.GestureType.DragComplete, Play(0.1f, Finger(100, 100), Finger(130, 100), None()).Type);
			// Two still frames of 0.3 s each make the touch a hold while the finger is still down;
			// the release on the next frame completes it.
			Gesture hold = Play(0.3f, Finger(100, 100), Finger(100, 100));
			Assert.Equal(Gesture.GestureType.Hold, hold.Type);
			hold.UpdateGesture(0.1f, None());
			Assert.Equal(Gesture.GestureType.HoldComplete, hold.Type);
		}

		[Fact]
		public void AButtonClicksOnATapOrARelease_NotWhenDraggedOff()
		{
			// The hit tests below expect (150, 120) to fall on this button and (50, 50) to fall
			// off it.
			Button button = new Button(new Node(), 100, 100, "UI.Menu.Play");
			Assert.True(Clicks(button, Finger(150, 120), None()));
			// A press held over three frames and then released on the button also clicks, not just
			// a quick tap.
			Assert.True(Clicks(button, Finger(150, 120), Finger(150, 120), Finger(150, 120), None()));
			// Releasing at (300, 400), away from the button, cancels the click even though the
			// press began on it.
			Assert.False(Clicks(button, Finger(150, 120), Finger(150, 120), Finger(150, 120), Finger(300, 400)));
			Assert.False(Clicks(button, Finger(50, 50), None()));

			// Held, then no gesture at all: no click.
			Assert.False(Clicks(button, Finger(150, 120), Finger(150, 120), Finger(150, 120), null));

			// The pressed image shows only while held.
			Button pressable = new Button(new Node(), 100, 100, 300, 80, "UI.Menu.Play", "UI.Menu.HowTo");
			pressable.Show();
			// Children[1] is taken to be the pressed image. Right after Show, with nothing held,
			// its alpha must be zero.
			Assert.Equal(0f, ((SpriteUV)pressable.Children[1]).Color.A);
		}

		[Fact]
		public void ATiledSpriteCountsItsRowsFromItsNewTexture()
		{
			SpriteT sprite = new SpriteT("UI.Alerts.Tileset", 2, 1);
			// The new texture has one column and two rows, where the old one had two columns and
			// one row.
			sprite.ChangeTexture("UI.Wants.Tileset", 1, 2, false);
			sprite.SetTile(0, 0);
			// A Y index of 1 for tile (0, 0) shows that the row count came from the new texture's
			// two rows.
			Assert.Equal(1, sprite.TileIndex2D.Y);
		}

		[Fact]
		public void ASecondLoadGroupLoadsAndUnloadsItsOwnItems()
		{
			ResourceManager resources = ResourceManager.GetInstance();
			resources.AddTexture("second", "Resources/Art/dotBlk", "Second.Texture");
			resources.AddMusic("second", "Resources/Sound/InGame", "Second.Music");
			resources.AddSound("second", "Resources/Sound/AngryCrowd", "Second.Sound");
			// The load runs on a worker task and gets a 10-second limit, so a load that hangs
			// fails the test instead of blocking it.
			Assert.True(Task.Run(() => resources.LoadGameResources("second", false)).Wait(10000));
			Assert.NotNull(resources.GetTexture("Second.Texture"));
			Assert.NotNull(resources.GetSong("Second.Music"));
			Assert.NotNull(resources.GetSfx("Second.Sound"));

			// A group only partly loaded unloads what it loaded.
			resources.AddTexture("third", "Resources/Art/dotBlk", "Third.Loaded");
			resources.AddTexture("third", "Resources/Art/dotBlk", "Third.NotLoaded");
			// Setting the group by hand and then loading a single texture leaves the group half
			// loaded: "Third.Loaded" is in, "Third.NotLoaded" is not.
			resources.SetLoadGroup("third", false);
			resources.LoadNextTexture("third");
			resources.UnloadGameResources("third");
			Assert.Null(resources.GetTexture("Third.Loaded"));
			// Unloading the third group must not touch the second group's items.
			Assert.NotNull(resources.GetTexture("Second.Texture"));
		}

		[Fact]
		public void MusicPlaysAgainOnceAllSoundIsDisposed()
		{
			SoundManager.PlayMusic("Music.Menus", true);
			SoundManager.DisposeAll();
			Assert.False(SoundManager.IsPlaying("Music.Menus"));
			SoundManager.PlayMusic("Music.Menus", true);
			Assert.True(SoundManager.IsPlaying("Music.Menus"));
			// Stopping the looped track here keeps it from playing on into later tests that share
			// the sound manager.
			SoundManager.StopLoopedMusic();
		}

		[Fact]
		public void EachRankUpToThePlayersUnlocksItsPrize()
		{
			// Setting XP to exactly the RANK4 value checks that reaching a rank's threshold is
			// enough to unlock its prize.
			StatsManager.Instance.XP = StatsManager.RANK4;
			StatsManager.Instance.ProcessUnlocks();
			Assert.True(SaveManager.IsHotelUnlocked("medium"));
		}

		[Fact]
		public void SavesAskedForWhileOneIsWrittenAreAllWritten()
		{
			SaveManager save = SaveManager.Instance;
			// Two thousand quick rounds, each adding an attribute and asking for a save, make many
			// requests arrive while an earlier save is still being written.
			for (int i = 0; i < 2000; i++)
			{
				save.AddAttr("saved." + i, "" + i);
				save.SaveData();
			}
			// The test waits up to 10 s. It passes once saving has stopped and the saved text
			// holds the last attribute as "key:value", which shows the final request was written
			// too.
			Assert.True(SpinWait.SpinUntil(() => !save.IsSaving && Game.Save().Contains("saved.1999:1999"), 10000));
		}

		[Fact]
		public void AWantIsMetOnlyByARoomOfItsKindColourDecorAndCompany()
		{
			Room bedroom = new BedroomSingle1Room("Red", MH_COLOUR.RED);
			Room reception = new ReceptionRoom();
			Monster guest = NewMonster(MonsterManager.MH_MS_SUCCUBUS);
			Monster vampire = NewMonster(MonsterManager.MH_MS_VAMPIRE);
			// The vampire goes into the bedroom first, so the guest later shares that room with
			// it.
			vampire.Room = bedroom;

			Assert.False(Wants("bedroomYes").IsSatisfied(guest));
			guest.Room = bedroom;
			Assert.True(Wants("bedroomYes", "redYes", "vampireYes").IsSatisfied(guest));
			Assert.False(Wants("bedroomNo").IsSatisfied(guest));
			Assert.False(Wants("blueYes").IsSatisfied(guest));
			Assert.False(Wants("redNo").IsSatisfied(guest));
			Assert.False(Wants("vampireNo").IsSatisfied(guest));
			// The test picks the TV want that the bedroom's real furniture satisfies instead of
			// assuming the room has a TV.
			Assert.True(Wants(bedroom.GetUniqueObjects().Contains("TV") ? "TVYes" : "TVNo").IsSatisfied(guest));
			Assert.False(Wants(bedroom.GetUniqueObjects().Contains("TV") ? "TVNo" : "TVYes").IsSatisfied(guest));

			guest.Room = reception;
			Assert.True(Wants("receptionYes", "vampireNo").IsSatisfied(guest));
			Assert.False(Wants("bedroomYes").IsSatisfied(guest));
			Assert.True(Wants("receptionYes").WillShareWith(MonsterManager.MH_MS_VAMPIRE));
			Assert.False(Wants("vampireNo").WillShareWith(MonsterManager.MH_MS_VAMPIRE));
		}

		[Fact]
		public void HighScoresKeepTheTenBestInOrder()
		{
			HotelManager.CreateHotel(HotelManager.MH_HT_LARGE, 2, 8, 3, 0);
			StatsManager stats = StatsManager.Instance;
			stats.LoadLeaderboards();
			// Sorted, the twelve values run 100 down to 5. The ten best end at 20, so 10 and 5
			// must be dropped.
			foreach (int coins in new[] { 50, 10, 90, 30, 70, 20, 80, 40, 60, 100, 5, 55 })
			{
				stats.Coins = coins;
				if (stats.HasHighScore())
					stats.AddHighScore();
			}
			List<int> scores = new List<int>();
			for (int i = 0; i < stats.GetLocalScoreCount(HotelManager.MH_HT_LARGE); i++)
				scores.Add(stats.GetLocalUserScore(HotelManager.MH_HT_LARGE, i));
			Assert.Equal(new[] { 100, 90, 80, 70, 60, 55, 50, 40, 30, 20 }, scores);
			stats.Coins = 20;
			// 20 only ties the lowest kept score, and a tie does not count as a new high score.
			Assert.False(stats.HasHighScore());
		}

		[Fact]
		public void AMonsterDroppedOutsideEveryRoomGoesBackToItsRoom()
		{
			UiRoom reception = new UiRoom(new Vector2(0, 80), new ReceptionRoom());
			UiRoom bedroom = new UiRoom(new Vector2(550, 80), new BedroomSingle1Room("Red", MH_COLOUR.RED));
			UiMonster monster = new UiMonster("Vampire", NewMonster(MonsterManager.MH_MS_VAMPIRE), new Node());
			monster.PlaceInRoom(reception);
			Vector2 home = monster.Position;

			monster.Pickup();
			Assert.True(monster.ShouldBeInForeground());
			monster.X = 700;
			monster.Y = 600;
			// Dropping on no room at (700, 600) must put the monster back in the reception, at its
			// old height and within the room's right edge.
			monster.Drop(null);
			Assert.False(monster.ShouldBeInForeground());
			Assert.True(monster.RightX <= reception.RightX);
			Assert.Equal(home.Y, monster.Y);
			Assert.Same(reception.Datamodel, monster.Datamodel.Room);

			monster.Pickup();
			monster.Drop(bedroom);
			Assert.Same(bedroom.Datamodel, monster.Datamodel.Room);
			// A drop onto a room must leave the monster wholly inside that room's bounds.
			Assert.True(monster.LeftX >= bedroom.LeftX && monster.RightX <= bedroom.RightX);
		}

		static Monster NewMonster(string name)
		{
			// Only the name is set on the template; the tests need nothing else.
			DmMonster template = new DmMonster();
			template.monsterName = name;
			return new Monster(template);
		}

		static Want Wants(params string[] names)
		{
			List<DmWant> wants = new List<DmWant>();
			foreach (string name in names)
				wants.Add(WantSafe.GetInstance().GetWantData(name));
			return new Want(wants);
		}

		static bool Clicks(Button button, params List<TouchData>[] frames)
		{
			Gesture gesture = new Gesture();
			bool clicked = false;
			foreach (List<TouchData> touches in frames)
			{
				// A null frame means there is no gesture at all. The null is passed by reference
				// into Button.Update.
				if (touches == null)
					gesture = null;
				else
					gesture.UpdateGesture(0.3f, touches);
				button.Update(ref gesture);
				// A click on any frame counts, so the result says whether the button clicked at
				// some point during the sequence.
				clicked |= button.IsClicked();
			}
			return clicked;
		}

		static Gesture Play(float dt, params List<TouchData>[] frames)
		{
			Gesture gesture = new Gesture();
			foreach (List<TouchData> touches in frames)
				gesture.UpdateGesture(dt, touches);
			return gesture;
		}

		// A finger at a point of the screen, as the device gives it.
		static List<TouchData> Finger(float x, float y)
		{
			TouchData data = new TouchData();
			// The screen is 960×544 px and the device uses the range -0.5 to 0.5 with Y pointing
			// up. For example, (150, 120) becomes (-0.34375, about 0.279).
			data.X = x / 960f - 0.5f;
			data.Y = 0.5f - y / 544f;
			return new List<TouchData> { data };
		}

		static List<TouchData> None()
		{
			return new List<TouchData>();
		}
	}
}
