/*
 * Runs a scripted tutorial level on top of the same scene layers the gameplay state uses. The
 * constructor only builds the layer nodes and schedules updates. Update skips one tick, runs Init
 * on the next to build the scenery, rooms, HUD and tutorial script, then waits for a tap to remove
 * the loading overlay. After that, each frame animates the sign, portal and fades, updates the
 * single tutorial monster and the rooms, and hands touch input to ProcessGesture for scrolling,
 * pausing, dragging and tapping. NextTutorial walks the ordered Tutorial list through tutIndex and
 * applies each step's attached action once, when that step becomes current.
 */
using System;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using RalveBex.Framework;
using RalveBex.Framework.UI;
using Button = RalveBex.Framework.UI.Button;

namespace RalveBex.Harmony
{
	public class TutorialState : GameState
	{
		#region Constants

		/// <summary>
		/// Pan speed in world pixels per second for the one-argument ScrollLeft/ScrollRight, used
		/// only when a dragged monster is held near a screen edge.
		/// </summary>
		public const float CameraPanSpeed = 500.0f;
		/// <summary>
		/// Width in screen pixels of the band at each screen edge that auto-scrolls the camera
		/// while a monster is being dragged.
		/// </summary>
		public const float MonsterDragScrollX = 150.0f;
		/// <summary>
		/// Together with slowDownMod, this turns dragScrollSpeed into a pan speed and scales both
		/// the fling cap and the fling decay. It is also reused as the 20 px inset of the right
		/// outer wall in Init.
		/// </summary>
		public const float DRAG_MOD = 20.0f;
		/// <summary>
		/// Fling decay factor: once the finger lifts, dragScrollSpeed moves toward zero by DRAG_MOD
		/// * slowDownMod * DRAG_SLOW per second, which is 100 units per second with slowDownMod at
		/// 1.
		/// </summary>
		public const float DRAG_SLOW = 5.0f;
		
		/// <summary>
		/// World X of the portal, left of the hotel's left edge (x = 0), which evaluates to -250.
		/// </summary>
		public const float PORTAL_X = -150.0f - 100;
        public const float PORTAL_Y = 250.0f;

        /// <summary>
        /// Seconds between score regenerations and score label refreshes.
        /// </summary>
        public const float MH_MS_SCOREDELAY = 1.0f;
		#endregion

		#region Attributes

		#region Gfx

		/// <summary>
		/// Overlay texture loaded in the constructor and disposed on each path that leaves this
		/// state, as well as in the finalizer.
		/// </summary>
		private Sce.PlayStation.Core.Graphics.Texture2D tex;

		~TutorialState()
		{
			tex.Dispose();
		}

		#endregion

		#region Navigation
		
		/// <summary>
		/// Cap on fling pan speed. dragScrollSpeed is clamped to ±DRAG_MAX / (DRAG_MOD *
		/// slowDownMod), which is ±50 with the defaults. That value is then multiplied back by 20,
		/// giving at most 1000 world pixels per second.
		/// </summary>
		public float DRAG_MAX;
		
		/// <summary>
		/// Inertial scroll velocity in gesture-delta units; zero means no fling. A positive value
		/// pans the camera left and a negative value pans it right, because ProcessGesture passes
		/// the negated value to ScrollRight.
		/// </summary>
		private float dragScrollSpeed;
		/// <summary>
		/// Added to 0.5 to scale a drag delta into dragScrollSpeed. UpdatedDragSpeeds sets it from
		/// the saved speed preference.
		/// </summary>
		private float highSpeedMod;
		private float slowDownMod;
		/// <summary>
		/// World X limits of the outer sky tiles. ValidateScroll clamps the camera so the view
		/// never shows past them.
		/// </summary>
		private float maxLeftX;
		private float maxRightX;

		/// <summary>
		/// While true, world animation, the monster, the rooms, the alerts, harmony and score are
		/// frozen, and gestures go to the pause dialog buttons instead of the world.
		/// </summary>
		private bool isPaused;
		private Gesture gesture;
		/// <summary>
		/// Non-null only between Pickup in ProcessGesture and DropMonster. Lifting the finger, or
		/// crossing a hotel edge, always ends in DropMonster.
		/// </summary>
		private TutorialMonster draggedMonster;
		/// <summary>
		/// Set once the current gesture has been used for scrolling, so the same gesture cannot
		/// later pick up the monster. It is cleared when a fresh gesture starts.
		/// </summary>
		private bool isMoveDrag;

		/// <summary>
		/// GameplayState.AddLayers fills these layers. uiNd is moved with the camera so that HUD
		/// children stay fixed on screen, and loadNd holds the loading overlay until the first tap.
		/// </summary>
		private Node hotelNd;
		private Node monsterNd;
		private Node hotelForeNd;
		private Node aboveHotelNd;
		private Node uiNd;
		private Node loadNd;
		
		/// <summary>
		/// Start-up sequence: skipTick makes the first Update return, initOver records that Init
		/// has run, and initCycle stays true until a tap dismisses the loading overlay.
		/// </summary>
		private bool initCycle;
		private bool initOver;
		private bool skipTick;

		/// <summary>
		/// Loading texts: spLoadTxt1 is swapped for spLoadTxt2 once Init finishes.
		/// </summary>
		private Sprite spLoadTxt1;
		private Sprite spLoadTxt2;
		
		/// <summary>
		/// Set by the GAMEOVER action. Update then fades to black over three seconds and switches
		/// to the menu state.
		/// </summary>
		private bool gameOver;

		#endregion

		#region Hotel

		private Hotel hotel;
		/// <summary>
		/// The first room generated (the leftmost room on floor 0). The monster spawns here, and
		/// being happy here does not complete the satisfy step.
		/// </summary>
		private UiRoom reception;
		private List<UiRoom> rooms;
		/// <summary>
		/// The tutorial's only monster; it stays null until the SPAWNMONSTER step runs.
		/// </summary>
		private TutorialMonster monster;

		#region Alerts
		// To notify player of off-screen monsters
		private SpriteT angryLSp;
		/// <summary>
		/// The alert sprites are only ever fully opaque or fully transparent, driven by the four
		/// show flags below.
		/// </summary>
		private SpriteT angryRSp;
		private SpriteT unhappyLSp;
		private SpriteT unhappyRSp;
		#endregion

		#endregion

		#region Harmony

		private HarmonyBar hBar;
		/// <summary>
		/// Once STARTDECREASEHARMONY sets decreaseHarmony, harmonyTimer accumulates seconds and the
		/// bar empties linearly over HARMONY_DOWN_TIME.
		/// </summary>
		private bool decreaseHarmony;
		private float harmonyTimer;
		private float HARMONY_DOWN_TIME;	// When the monsters are angry, they drain harmony meter over this time

		#endregion

		#region Score

		private Sprite scoreHud;
		private Sprite scoreCoin;
		private Label scoreText;
		/// <summary>
		/// Counts down to the next score refresh; it is never left negative.
		/// </summary>
		private float scoreClock;

		#endregion

		#region Anomalies

		// Portal
		private Sprite portalSp;
		/// <summary>
		/// Counts down from portalTime after the monster spawns. It starts at zero, so the first
		/// unpaused frame drives it negative, hides the portal and stops the animation.
		/// </summary>
		private float portalTimer;
		private float portalTime;
		private float portalFadeTime;

		// Hotel Sign
		private Sprite hotelSignOn;
		private Sprite hotelSignOff;
		/// <summary>
		/// Sign flicker clock. Between 0 and hotelSignOffTime (-0.5 s) the "off" sprite shows;
		/// below that, the clock resets to a random delay.
		/// </summary>
		private float hotelSignTimer;
		private float hotelSignOffTime;

		// Fade Out / In
		private Sprite blkFade;
		/// <summary>
		/// fadeOutTimer rises from 0 to 3 seconds for the closing fade; fadeInTimer falls from 2
		/// seconds to 0 for the opening fade.
		/// </summary>
		private float fadeOutTimer;
		private float fadeInTimer;

		#endregion
		
		#region Tutorials

		private Sprite speechBubble;
		private Label speechLabel;
		/// <summary>
		/// Index of the current step in tutorials. It starts at 0 and only ever increases, in
		/// NextTutorial.
		/// </summary>
		private int tutIndex;
		private Tutorial curTutorial;
		private List<Tutorial> tutorials;

		/// <summary>
		/// Alert visibility flags, set together by the SHOWSIGNS and HIDESIGNS actions and copied
		/// to the alert sprites' alpha every unpaused frame.
		/// </summary>
		private bool showAngryLeft;
		private bool showUnhappyLeft;
		private bool showAngryRight;
		private bool showUnhappyRight;

		#endregion

		#region Misc

		#region Pause

		private Button pauseBut;
		private Sprite pauseDlg;
		private Button resumeBut;
		private Button quitBut;
		private Button musicBut;
		private Button sfxBut;
		private Sprite sfxDis;
		private Sprite musicDis;
        private Button dragSpeedHighBut;
        private Button dragSpeedLowBut;

		#endregion

		#endregion
		#endregion

		#region Initialisation Methods

		public TutorialState()
		{
			// Loaded before anything else, because every exit path and the finalizer dispose it.
			tex = new Sce.PlayStation.Core.Graphics.Texture2D("/Application/Resources/Art/UI/TutorialOverlays.png", false);

			// Creates all the layer nodes and the two loading-text sprites as out parameters. Init
			// and Update rely on all of them being non-null.
			GameplayState.AddLayers(this, out hotelNd, out monsterNd, out hotelForeNd, out aboveHotelNd, out uiNd, out loadNd, out spLoadTxt1, out spLoadTxt2);

			rooms = new List<UiRoom>();
			gesture = new Gesture();

			// Only cheap set-up happens here; the scene itself is built in Init, from the second
			// Update call.
			initCycle = true;
			skipTick = true;
			fadeInTimer = 2.0f;
			hotelSignOffTime = -0.5f;
			portalTime = 3.0f;
			portalFadeTime = 0.5f;
			DRAG_MAX = 1000.0f;
			HARMONY_DOWN_TIME = 10.0f;
			// Reads the saved drag-speed preference so that flings already work when play begins.
			UpdatedDragSpeeds();

			// Without this, Update is never called and Init never runs.
			ScheduleUpdate();
		}

		public void Init()
		{
			// Touches the room and want singletons and resets the monster manager before checking
			// monster wants. A failed check only logs to the console and does not stop start-up.
			RoomSafe.GetInstance();
			MonsterManager.Reset();
			WantSafe.GetInstance();

			if (!MonsterManager.GetInstance().ValidateMonsterWants())
			{
				Console.WriteLine("ERROR: Some monsters have wants that can't be fulfilled.");
			}

			#region Alerts Init

			// Tile (1, 0) of the two-tile alert sheet is used for the angry alerts and tile (0, 0)
			// for the unhappy ones. All four start transparent and sit in uiNd, so they stay in
			// the screen corners while the camera pans.
			angryLSp = new SpriteT("UI.Alerts.Tileset", 2, 1);
			angryLSp.SetTile(1, 0);
			angryLSp.X = -10.0f;
			// Places the sprite at the top of the screen, offset outward by 10 px, mirroring the X
			// offset of -10.
			angryLSp.Y = Globals.GetInstance().GetScreenHeight() - (-10.0f + angryLSp.GetHeight());
			angryLSp.Color.A = 0.0f;
			uiNd.AddChild(angryLSp);

			angryRSp = new SpriteT("UI.Alerts.Tileset", 2, 1);
			angryRSp.SetTile(1, 0);
			angryRSp.X = Globals.GetInstance().GetScreenWidth() - (-10.0f + angryLSp.GetWidth());
			angryRSp.Y = angryLSp.Y;
			// Mirrored horizontally so the right-side alert faces the other way from the left one.
			angryRSp.FlipU = true;
			angryRSp.Color.A = 0.0f;
			uiNd.AddChild(angryRSp);

			unhappyLSp = new SpriteT("UI.Alerts.Tileset", 2, 1);
			unhappyLSp.SetTile(0, 0);
			unhappyLSp.X = angryLSp.X;
			unhappyLSp.Y = angryRSp.Y - (10.0f + angryLSp.GetWidth());
			unhappyLSp.Color.A = 0.0f;
			uiNd.AddChild(unhappyLSp);

			unhappyRSp = new SpriteT("UI.Alerts.Tileset", 2, 1);
			unhappyRSp.SetTile(0, 0);
			unhappyRSp.X = angryRSp.X;
			unhappyRSp.Y = unhappyLSp.Y;
			unhappyRSp.FlipU = true;
			unhappyRSp.Color.A = 0.0f;
			uiNd.AddChild(unhappyRSp);

			#endregion
			
			#region Hotel + Navigation Init

			hBar = new HarmonyBar();
			// Centres the bar horizontally using half its width.
			hBar.X = Globals.GetInstance().GetHalfScreenWidth() - hBar.Width / 2.0f;		
			hBar.Y = 5;
			uiNd.AddChild(hBar);		
			
			scoreHud = new Sprite("UI.Score.HUD");
			scoreHud.X = Globals.GetInstance().GetHalfScreenWidth()
				-(scoreHud.TextureInfo.Texture.Width/2.0f);
			scoreHud.Y = Globals.GetInstance().GetScreenHeight()
				-scoreHud.TextureInfo.Texture.Height;

            uiNd.AddChild(scoreHud);
			
			scoreCoin = new Sprite("UI.Score.Coin");
			scoreCoin.X = scoreHud.X + 10;
			scoreCoin.Y = scoreHud.Y + 10;
			uiNd.AddChild(scoreCoin);

            pauseBut = new Button(uiNd, 20.0f, 10.0f, "UI.Buttons.Pause");

			scoreText = new Label();
			// The label sits 50 px right of the HUD's left edge. The int casts snap it to whole
			// pixels.
			scoreText.Position = new Sce.PlayStation.Core.Vector2((int)(scoreHud.X+50), (int)scoreHud.Y);
			scoreText.Text = "00000";
			scoreText.FontMap = ResourceManager.GetInstance().GetMenuFontmap(60);
			uiNd.AddChild(scoreText);
			       
			hotel = HotelManager.CreateTutorialHotel();

			// One off to the left of the screen
			Sprite s;
			s = new Sprite("Outside.Sky");
			// Sky tiles run two widths to the left and two to the right of the hotel. For example,
			// with a 1000 px sky and a 2000 px hotel, maxLeftX = -2000 and maxRightX = 2000 + 1000
			// + 1000 = 4000.
			s.X = -ResourceManager.GetInstance().GetTexture("Outside.Sky").Width;
			hotelNd.AddChild(s);

			// Two off to the left of the screen
			s = new Sprite("Outside.Sky");
			s.X = -ResourceManager.GetInstance().GetTexture("Outside.Sky").Width * 2;
			maxLeftX = s.X;
			hotelNd.AddChild(s);
			
			// One off to the right of the screen
			s = new Sprite("Outside.Sky");
			s.X = hotel.Width;
			hotelNd.AddChild(s);

			// Two off to the right of the screen
			s = new Sprite("Outside.Sky");
			s.X = hotel.Width + ResourceManager.GetInstance().GetTexture("Outside.Sky").Width;
			maxRightX = s.X + ResourceManager.GetInstance().GetTexture("Outside.Sky").Width;
			hotelNd.AddChild(s);

			// signs
			hotelSignOn = new Sprite("Outside.Sign.On");
			// Puts the sign fully left of the hotel with a 30 px gap. The "off" sprite overlaps it
			// exactly and starts transparent, so the flicker only swaps their alphas.
			hotelSignOn.X = -(hotelSignOn.TextureInfo.Texture.Width + 30);
			hotelSignOn.Y = 220;
			hotelNd.AddChild(hotelSignOn);

			hotelSignOff = new Sprite("Outside.Sign.Off");
			hotelSignOff.X = hotelSignOn.X;
			hotelSignOff.Y = hotelSignOn.Y;
			hotelSignOff.Color.A = 0;
			hotelNd.AddChild(hotelSignOff);

			// Portal
			portalSp = new Sprite("Outside.Portal");
			portalSp.CenterSprite();
			portalSp.X = PORTAL_X;
			portalSp.Y = PORTAL_Y;
			
			hotelNd.AddChild(portalSp);
			
			int i;
			// One basement tile per room column across the floor width, with its top edge ending
			// one floorboard below Hotel.BasementHeight.
			for (i = 0; i < hotel.FloorWidth; i++)
			{
				s = new Sprite("Floors.Base.Ment");
				s.X = i * Hotel.RoomWidth;

				s.Y = Hotel.BasementHeight - 
					(s.TextureInfo.Texture.Height+Hotel.FloorBoardHeight);

				hotelNd.AddChild(s);
			}

			// Rooms are laid out left to right from the basement height. X advances by each room's
			// tile count times RoomWidth, then resets to 0 on each new floor while Y rises by
			// FloorHeight.
			Vector2 creationPos = new Vector2(0,Hotel.BasementHeight);
			
			for (int y = 0; y < hotel.GetFloors(); y++)
			{
				foreach (Room r in hotel.GetRoomsOnFloor(y))
				{
                    rooms.Add(Hotel.GenerateRoom(creationPos, r));
					
					// Captured once, from the first room generated.
					if (reception == null)
					{
						reception = rooms[0];
					}
					creationPos.X += (r.GetTilesOccupied() * Hotel.RoomWidth);
				}
				
				creationPos.X = 0;
				creationPos.Y += Hotel.FloorHeight;
			}
			
			foreach(UiRoom r in rooms)
			{
				// Each room's sprites are split between the back layer and the foreground layer,
				// so some of its parts can draw in front of other layers.
				r.addSpritesToBackNode(hotelNd);
				r.addSpritesToForeNode(hotelForeNd);
			}
			
			// Outer walls: a mirrored copy at the left edge (-35) and one at the right edge. The
			// second wall set below reuses Walls.Outer.1's height so both sets line up.
			Sprite ledge = new Sprite("Walls.Outer.1");
			ledge.Y = Globals.GetInstance().GetScreenHeight() - 
				ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			ledge.X = -35;
			ledge.FlipU = true;
			hotelForeNd.AddChild(ledge);
			
			ledge = new Sprite("Walls.Outer.1");
			ledge.Y = Globals.GetInstance().GetScreenHeight() - 
				ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			ledge.X = hotel.Width - DRAG_MOD;
			hotelForeNd.AddChild(ledge);
			
			// Ground tiles match the four sky positions, two on each side of the hotel.
			Sprite ground = new Sprite("Outside.Ground");
			ground.X = -ResourceManager.GetInstance().GetTexture("Outside.Ground").Width;
			hotelForeNd.AddChild(ground);
			
			ground = new Sprite("Outside.Ground");
			ground.X = -(ResourceManager.GetInstance().GetTexture("Outside.Ground").Width*2);
			hotelForeNd.AddChild(ground);
			
			ground = new Sprite("Outside.Ground");
			ground.X = hotel.Width;
			hotelForeNd.AddChild(ground);
			
			ground = new Sprite("Outside.Ground");
			ground.X = hotel.Width + ResourceManager.GetInstance().GetTexture("Outside.Ground").Width;
			hotelForeNd.AddChild(ground);
			
			ledge = new Sprite("Walls.Outer.2");
			ledge.Y = Globals.GetInstance().GetScreenHeight() -
				ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			ledge.X = -35;
			ledge.FlipU = true;
			hotelForeNd.AddChild(ledge);
			
			ledge = new Sprite("Walls.Outer.2");
			ledge.Y = Globals.GetInstance().GetScreenHeight() -
				ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			ledge.X = hotel.Width - 20;
			hotelForeNd.AddChild(ledge);
			
			#endregion

			#region Tutorials Init

			// The tutorial script, in play order. The second argument is the AllowDrag flag. TAP
			// steps wait for a tap, ACTIONCOMPLETESILENT steps hide the bubble and wait for a
			// condition in Update (or advance themselves in NextTutorial), and SATISFYMONSTER
			// waits for the monster to be happy outside the reception.
			tutorials = new List<Tutorial>();
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "Welcome to Monster\nHotel!  I am the owner\n"
				+"Gregory.\n\n"
				+"Just tap the screen\nto learn more."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "We at Monster Hotel\ntry to cater for all\n"
				+"monsters that walk\n"
				+"through our doors.\n\n"
				+"Managing monsters is\na tricky business!"));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "Feel free to have a\nbrowse around the\n"
				+"hotel. To do so, drag\n"
				+"the screen to the left or\nright."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "You have to be on\nyour toes if you want to\n"
				+"keep everyone happy.\n\n"
				+"Oh wait, I think there's\n"
				+"a monster coming now!"));

			// The monster type name for the spawn. The silent step holding this action advances in
			// Update once the monster reports Arrived.
			TutorialAction action = new TutorialAction(
				TutorialAction.ActionType.SPAWNMONSTER, "Fishosaurus");

			tutorials.Add(new Tutorial(Tutorial.TutorialType.ACTIONCOMPLETESILENT,
				false, action, ""));

			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "\nHe's a friendly looking\n"
				+"chap isn't he?\n\n"
				+"Happy monsters equals\n"
				+"paying customers."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "\nMonsters are fickle\ncreatures and their\n"
				+"wants can change at a\n"
				+"moment's notice."));

			// The silent step holding this action advances in Update once the monster's LeftX
			// passes 400, forcing it unhappy at that moment.
			action = new TutorialAction(TutorialAction.ActionType.UNHAPPYONRIGHT, "");

			tutorials.Add(new Tutorial(Tutorial.TutorialType.ACTIONCOMPLETESILENT,
				false, action, ""));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "\nOh dear, he's no\nlonger happy. You\n"
				+ "need to keep an\neye on what a monster\nwants."));

			// SETWANT runs when this TAP step becomes current, so the want changes as its text
			// appears.
			action = new TutorialAction(TutorialAction.ActionType.SETWANT, "bedroomYes");
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, action, "\nWhen the room they're\nin "
				+"doesn't match what\nthey want, they get\nupset."));
			// The only step created with AllowDrag true, so this is the only point where the
			// monster can be picked up.
			tutorials.Add(new Tutorial(Tutorial.TutorialType.SATISFYMONSTER,
				true, "\nHe looks like he wants\nto go into a bedroom.\n"
				+"Help him out by\ndragging him into one."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "\nExcellent, he's happy\nagain. Lets hope he\nstays that way!"));

			action = new TutorialAction(TutorialAction.ActionType.SETUNHAPPYWANT,
				"discoYes");
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, action, "\nHe wants to go to the\ndisco, but we don't\n"
				+"have one of those!"));

			action = new TutorialAction(TutorialAction.ActionType.ANGRY, "");
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP, false, action,
				"\nAnd now he's gotten\nangry. What on earth\n"
				+ "will I do?"));

			// The signs show while this step waits for a tap. The tap then enters the HIDESIGNS
			// step, which hides them and immediately advances to the harmony step.
			action = new TutorialAction(TutorialAction.ActionType.SHOWSIGNS, "");
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP, false, action,
				"I've installed these\n"
				+"helpful signs to let you\nknow if there are\n"
				+"unhappy or angry\nmonsters that are off\nthe screen."));

			action = new TutorialAction(TutorialAction.ActionType.HIDESIGNS, "");
			tutorials.Add(new Tutorial(Tutorial.TutorialType.ACTIONCOMPLETESILENT,
				false, action, ""));

			action = new TutorialAction(TutorialAction.ActionType.STARTDECREASEHARMONY, "");
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP, false, action,
				"You need to ensure\nthe monsters don't get\nangry otherwise our\nharmony rating will\ndecrease. You can see it\ngoing down below."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "\nOnce all harmony is\nlost, we have to close\nthe hotel. But don't\nworry, you get to keep\nthe cash."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "\nDifferent types of\nmonster have their own\n"
				+"personalities. Check out\nwww.hoteltips.example\nfor tips."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "Not all of the\nmonsters' wants can\nbe satisfied at the same\ntime, you'll need to\njuggle which monster\nyou keep happy."));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "Remember, some\nmonsters are more\nimportant to keep\nhappy than others, due\nto the intensity\nof their rage"));
			tutorials.Add(new Tutorial(Tutorial.TutorialType.TAP,
				false, "\nThat concludes your\ntraining. Now off you\ngo and make some\nmoney!"));

			// Final silent step: it sets gameOver, which fades to black and returns to the menu.
			action = new TutorialAction(TutorialAction.ActionType.GAMEOVER, "");
			tutorials.Add(new Tutorial(Tutorial.TutorialType.ACTIONCOMPLETESILENT,
				false, action, ""));
			
			// tutIndex is still 0 here, so the first TAP step is current and its text is shown
			// without going through NextTutorial.
			curTutorial = tutorials[tutIndex];

			speechBubble = new Sprite("UI.Tutorial.Speech");
			speechBubble.CenterSprite();
			speechBubble.X = Globals.GetInstance().GetHalfScreenWidth();
			speechBubble.Y = Globals.GetInstance().GetHalfScreenHeight();
			uiNd.AddChild(speechBubble);
			
			speechLabel = new Label();
			speechLabel.Position = new Sce.PlayStation.Core.Vector2(
				Globals.GetInstance().GetHalfScreenWidth()-50,
				Globals.GetInstance().GetHalfScreenHeight()+50);
			speechLabel.Text = "00000";
			speechLabel.FontMap = ResourceManager.GetInstance().GetDefaultFontmap(22);
			// Overwrites the placeholder text assigned two lines earlier.
			speechLabel.Text = curTutorial.Text;
			uiNd.AddChild(speechLabel);

			#endregion
			
			#region Misc

			#region Pause
			// The pause dialog and its buttons start transparent. TriggerPause shows them, and
			// they only receive input while isPaused is true.
			pauseDlg = new Sprite("UI.Pause.Dialog");
			pauseDlg.CenterSprite();
			pauseDlg.X = Globals.GetInstance().GetHalfScreenWidth();
			pauseDlg.Y = Globals.GetInstance().GetHalfScreenHeight();
			pauseDlg.Color.A = 0;
			uiNd.AddChild(pauseDlg);
			
			resumeBut = new Button(uiNd,
				Globals.GetInstance().GetHalfScreenWidth(),
				Globals.GetInstance().GetHalfScreenHeight() + 100,
				"UI.Pause.Button.Resume");
			resumeBut.CenterSprite();
			resumeBut.SetAlpha(0);
			
			quitBut = new Button(uiNd,
				Globals.GetInstance().GetHalfScreenWidth(),
				Globals.GetInstance().GetHalfScreenHeight() - 150,
				"UI.Pause.Button.Quit");
			quitBut.CenterSprite();
			quitBut.SetAlpha(0);
			
			// Half the width difference between the Disable overlay and the button, used to centre
			// the overlay over the music and sfx buttons.
			float disOffset = (ResourceManager.GetInstance().GetTexture("UI.Disable").Width -
				ResourceManager.GetInstance().GetTexture("UI.Pause.Button.Music").Width)	/2.0f;
			
			musicBut = new Button(uiNd,
				Globals.GetInstance().GetHalfScreenWidth() - 150,
				Globals.GetInstance().GetHalfScreenHeight() - 25,
				"UI.Pause.Button.Music");
			musicBut.CenterSprite();
			musicBut.SetAlpha(0);
			musicDis = new Sprite("UI.Disable");
			musicDis.X = musicBut.GetX() - disOffset;
			musicDis.Y = musicBut.GetY() - disOffset;
			musicDis.Color.A = 0;
			uiNd.AddChild(musicDis);
			
			sfxBut = new Button(uiNd, 
				Globals.GetInstance().GetHalfScreenWidth() + 150,
				Globals.GetInstance().GetHalfScreenHeight() - 25, 
				"UI.Pause.Button.Sfx");
			sfxBut.CenterSprite();
			sfxBut.SetAlpha(0);
			sfxDis = new Sprite("UI.Disable");
			sfxDis.X = sfxBut.GetX() - disOffset;
			sfxDis.Y = sfxBut.GetY() - disOffset;
			sfxDis.Color.A = 0;
			uiNd.AddChild(sfxDis);
			
			// Both drag-speed buttons share one position. TriggerPause and the click handlers show
			// only one of them at a time.
			dragSpeedHighBut = new Button(uiNd,
                Globals.GetInstance().GetHalfScreenWidth(),
				Globals.GetInstance().GetHalfScreenHeight() - 25,
				"UI.Pause.Button.Drag.Low");
			dragSpeedHighBut.CenterSprite();
			dragSpeedHighBut.SetAlpha(0);
			
			dragSpeedLowBut = new Button(uiNd,
				Globals.GetInstance().GetHalfScreenWidth(),
				Globals.GetInstance().GetHalfScreenHeight() - 25,
				"UI.Pause.Button.Drag.High");
			dragSpeedLowBut.CenterSprite();
			dragSpeedLowBut.SetAlpha(0);
			#endregion
			
			// A single black dot scaled to cover the screen. Update sets its alpha to fadeInTimer
			// / 2, taking it from 1 to 0 over two seconds.
			blkFade = new Sprite("Dot.Blk");
			blkFade.Scale = new Vector2(Globals.GetInstance().GetScreenWidth(),
				Globals.GetInstance().GetScreenHeight());
			uiNd.AddChild(blkFade);
			
			#endregion

			// Starts the camera at its left limit, so the view opens on the far-left scenery.
			Camera2D.Center = new Vector2(
				Globals.GetInstance().GetHalfScreenWidth() + maxLeftX,
				Camera2D.Center.Y);
			
			// Anchors the HUD layer to the left edge of the view. ValidateScroll repeats this
			// after every pan.
			uiNd.Position = new Vector2(
				Camera2D.Center.X - Globals.GetInstance().GetHalfScreenWidth(),
				0);
			loadNd.Position = uiNd.Position;
			
		}

		#endregion

		#region Update Methods

		public override void Update(float dt)
		{
			// During start-up, the first call only clears skipTick, the second runs Init and swaps
			// the loading text, and later calls wait for a tap.
			if (initCycle)
			{
				if (skipTick)
				{
					skipTick = false;
					return;
				}
				
				if (!initOver)
				{
					Init();
					
					initOver = true;
					loadNd.RemoveChild(spLoadTxt1, false);
					loadNd.AddChild(spLoadTxt2);
					return;
				}
				
				// Wait for tap
				List<TouchData> td = Touch.GetData(0);
				// Same gesture life cycle as ProcessGesture: nothing happens while idle, lifting
				// the finger expires the gesture, and a new touch after expiry starts a fresh
				// Gesture.
				if (td.Count == 0 && gesture.Expired)
				{
					return;
				}

				if (td.Count == 0 && !gesture.Expired)
				{
					gesture.Expired = true;
				} 
				else if (gesture.Expired)
				{
					gesture = new Gesture();
				}
				
				gesture.UpdateGesture(dt, td);
				
				switch (gesture.Type)
				{
					case Gesture.GestureType.Tap:
						initCycle = false;
						HotelManager.MonsterSpawnImmunityTime -= 1;
						
						// Removing loadNd reveals the scene; the in-game music starts with the
						// first real frame.
						RemoveChild(loadNd, false);
						SoundManager.PlayMusic("Music.InGame", true);
						break;
				}
			}
			else
			{
				// The fade-in runs whether or not the game is paused. For example, with
				// fadeInTimer at 1.0 the overlay alpha is 0.5.
				if (fadeInTimer > 0)
				{
					fadeInTimer -= dt;
					if (fadeInTimer < 0)
					{
						fadeInTimer = 0;
					}
					blkFade.Color.A = fadeInTimer / 2;
				}
				
				if (!isPaused)
				{
					// Flicker cycle: when the timer drops below 0 the sign switches off and the
					// sound plays once (guarded by the off alpha being 0). Below -0.5 it switches
					// back on and waits Common.Random.Next(1, 10) seconds.
					hotelSignTimer -= dt;
					if (hotelSignTimer < hotelSignOffTime)
					{
						hotelSignTimer = Common.Random.Next(1, 10);
						hotelSignOn.Color.A = 1;
						hotelSignOff.Color.A = 0;
					}
					else if (hotelSignTimer < 0 && hotelSignOff.Color.A == 0)
					{
						hotelSignOn.Color.A = 0;
						hotelSignOff.Color.A = 1;
						
						SoundManager.PlaySound("Sound.Flicker");
					}
					
					// Spins at -90 degrees per second (0.017453292 converts degrees to radians).
					// It fades in over the first portalFadeTime seconds and out over the last. For
					// example, with portalTime 3 and fade 0.5, a timer of 2.75 gives alpha 1 -
					// 0.25 / 0.5 = 0.5, and 0.25 gives 0.5 again.
					if (portalTimer >= 0)
					{
						portalTimer -= dt;
						portalSp.Rotate(dt * -90 * 0.017453292f);
						if (portalTimer > portalTime - portalFadeTime)
						{
							portalSp.Color.A = 1 - (portalTimer - (portalTime - portalFadeTime))/portalFadeTime;
						}
						else if (portalTimer > 0 && portalTimer < portalFadeTime)
						{
							portalSp.Color.A = portalTimer / portalFadeTime;
						}
						else
						{
							portalSp.Color.A = 1;
						}
						
						if (portalTimer <= 0)
						{
							portalSp.Color.A = 0;
						}
					}
					
					// Checks the monster manager's harmony, not hBar. At zero it fades to black
					// over three seconds and then switches to the game-over state, disposing the
					// texture first.
					if (MonsterManager.GetInstance().GetHarmony() == 0)
					{
						if (fadeOutTimer < 3)
						{
							fadeOutTimer += dt;
							if (fadeOutTimer > 3)
							{
								fadeOutTimer = 3;
							}
							blkFade.Color.A = fadeOutTimer / 3;
						}
						else
						{
							SoundManager.StopAll();
							tex.Dispose();
							Globals.GetInstance().SetActiveState(new GameOverState());
							return;
						}
					}
					
					if (monster != null)
					{
						monster.Update(dt);
						// The silent spawn step completes here once the spawned monster has
						// arrived.
						if (curTutorial.Type == Tutorial.TutorialType.ACTIONCOMPLETESILENT &&
						    curTutorial.Action.Type == TutorialAction.ActionType.SPAWNMONSTER &&
						    monster.Arrived)
						{
							NextTutorial();
						}
						
						if (curTutorial.Type == Tutorial.TutorialType.ACTIONCOMPLETESILENT &&
						    curTutorial.Action.Type == TutorialAction.ActionType.UNHAPPYONRIGHT)
						{
							if (monster.LeftX > 400.0f)
							{
								monster.ForceState(TutorialMonster.State.UNHAPPY);
								NextTutorial();
							}
						}
						
						if (curTutorial.Type == Tutorial.TutorialType.SATISFYMONSTER &&
						    monster.IsHappy())
						{
							// Being happy in the reception does not count: the monster is forced
							// back to unhappy until the player drags it into another room.
							if (monster.Room != reception)
							{
								NextTutorial();
							}
							else
							{
								monster.ForceState(TutorialMonster.State.UNHAPPY);
							}
						}
					}
					
					foreach(UiRoom r in rooms)
					{
						r.Update(dt);
					}
					
					// The alert sprites follow only the show flags set by the tutorial actions,
					// not the monster's actual position.
					if (showAngryLeft)
					{
						angryLSp.Color.A = 1;
					}
					else
					{
						angryLSp.Color.A = 0;
					}
					
					if (showAngryRight)
					{
						angryRSp.Color.A = 1;
					}
					else
					{
						angryRSp.Color.A = 0;
					}
					
					if (showUnhappyLeft)
					{
						unhappyLSp.Color.A = 1;
					}
					else
					{
						unhappyLSp.Color.A = 0;
					}
					
					if (showUnhappyRight)
					{
						unhappyRSp.Color.A = 1;
					}
					else
					{
						unhappyRSp.Color.A = 0;
					}
					
					#region Harmony

					// Drains only the displayed bar, linearly. For example, 2.5 s into a 10 s
					// drain the progress is 1 - 0.25 = 0.75; from 10 s onward it stays at 0.
					if (decreaseHarmony)
					{
						harmonyTimer += dt;
						if (harmonyTimer < HARMONY_DOWN_TIME)
						{
							hBar.SetProgress(1 - (harmonyTimer / HARMONY_DOWN_TIME));
						}
						else
						{
							hBar.SetProgress(0);
						}
					}
					
					#endregion

				
					if (monster != null)
					{
						if (scoreClock > 0)
						{
							scoreClock -= dt;
							if (scoreClock < 0)
								scoreClock = 0;
						}
						// Refreshes once per MH_MS_SCOREDELAY. Scores are left-padded with zeros
						// to five characters (for example, 42 becomes "00042"); longer scores are
						// shown in full.
						if (scoreClock <= 0)
						{
							scoreClock += MH_MS_SCOREDELAY;
							monster.GenerateScore();
							string s = monster.GetScore().ToString ();
							for (int i = s.Length; i < 5; i++)
							{
								s = "0" + s;
							}
							scoreText.Text = s;
						}
					}
				}
				
				// Checked outside the pause block, so the closing fade still runs and the switch
				// to the menu still happens while paused.
				if (gameOver)
				{
					if (fadeOutTimer < 3)
					{
						fadeOutTimer += dt;
						if (fadeOutTimer > 3)
						{
							fadeOutTimer = 3;
						}
						blkFade.Color.A = fadeOutTimer / 3;
					}
					else
					{
						SoundManager.StopAll();
						tex.Dispose();
						Globals.GetInstance().SetActiveState(new MenuState());
						return;
					}
				}

				// Runs every frame after start-up, paused or not, so the pause button and dialog
				// keep responding.
				ProcessGesture(dt);
			}
		}

		/// <summary>
		/// Applies isPaused to the dialog: f is 1 while paused and 0 otherwise. Callers must change
		/// isPaused before calling this.
		/// </summary>
		private void TriggerPause()
		{
			float f = 0.0f;

			if (isPaused)
			{
				f = 1.0f;
				
				// Toggle 'Disabled' icons on sfx/music
				musicDis.Color.A = SoundManager.isMusicEnabled ? 0 : 1;
				sfxDis.Color.A = SoundManager.isSfxEnabled ? 0 : 1;
				
				// Configure scroll speed
				if (SaveManager.DragSpeedLow)
				{
					dragSpeedHighBut.Show();
					dragSpeedLowBut.Hide();
				}
				else
				{
					dragSpeedHighBut.Hide();
					dragSpeedLowBut.Show();
				}
			}
			else
			{
				musicDis.Color.A = 0;
				sfxDis.Color.A = 0;
				dragSpeedHighBut.SetAlpha(0);
				dragSpeedLowBut.SetAlpha(0);
			}

			pauseDlg.Color.A = f;
			
			resumeBut.SetAlpha(f);
			quitBut.SetAlpha(f);
			sfxBut.SetAlpha(f);
			musicBut.SetAlpha(f);
		}

		/// <summary>
		/// First applies any fling inertia, then processes this frame's touch. Pause-button
		/// handling runs on every call, pause-dialog buttons only while paused, and world taps and
		/// drags only while not paused.
		/// </summary>
		private void ProcessGesture(float dt)
		{
			if (dragScrollSpeed != 0)
			{
				if (dragScrollSpeed < 0)
				{
					// Clamps to ±DRAG_MAX / 20 = ±50, then pans at -speed * 20. For example, -10
					// becomes ScrollRight(dt, 200), moving the camera right at 200 px/s.
					if (dragScrollSpeed < -DRAG_MAX / (DRAG_MOD * slowDownMod))
					{
						dragScrollSpeed = -DRAG_MAX / (DRAG_MOD * slowDownMod);
					}
					
					ScrollRight(dt, -dragScrollSpeed*(DRAG_MOD * slowDownMod));
					
					// Decays only after the finger lifts or the gesture is handled, so a held drag
					// keeps its speed. For example, from -50 at 100 units per second it stops
					// after 0.5 s.
					if (gesture.Handled || gesture.Expired)
					{
						dragScrollSpeed += DRAG_MOD * slowDownMod * DRAG_SLOW * dt;
						if (dragScrollSpeed > 0)
						{
							dragScrollSpeed = 0;
						}
					}
				}
				// Mirrors the negative branch. Because the first branch clamps at zero, both
				// branches cannot pan in the same frame.
				if (dragScrollSpeed > 0)
				{
					if (dragScrollSpeed > DRAG_MAX / (DRAG_MOD * slowDownMod))
					{
						dragScrollSpeed = DRAG_MAX / (DRAG_MOD * slowDownMod);
					}
					
					ScrollRight(dt, -dragScrollSpeed*(DRAG_MOD * slowDownMod));
					
					if (gesture.Handled || gesture.Expired)
					{
						dragScrollSpeed -= DRAG_MOD * slowDownMod * DRAG_SLOW * dt;
						if (dragScrollSpeed < 0)
						{
							dragScrollSpeed = 0;
						}
					}
				}
			}
			
			List<TouchData> td = Touch.GetData(0);
			if (td.Count == 0 && gesture.Expired)
			{
				return;
			}

			// Lifting the finger ends any monster drag before the gesture is marked expired.
			if (td.Count == 0 && !gesture.Expired)
			{
				if (draggedMonster != null)
				{
					DropMonster();
				}

				gesture.Expired = true;
			} 
			else if (gesture.Expired)
			{
				isMoveDrag = false;
				gesture = new Gesture();
			}
			
			// Once a gesture is handled, the rest of it is ignored until the finger lifts and a
			// new gesture begins.
			if (gesture.Handled)
				return;
			
			gesture.UpdateGesture(dt, td);
			
			// Checked first and regardless of pause, so the same button both pauses and resumes.
			pauseBut.Update(ref gesture);
			if (pauseBut.IsClicked())
			{
				isPaused = !isPaused;
				SoundManager.PlaySound("Sound.Tap");
				TriggerPause();
			}
			else if (isPaused)
			{
				resumeBut.Update(ref gesture);
				quitBut.Update(ref gesture);
				sfxBut.Update(ref gesture);
				musicBut.Update(ref gesture);
				dragSpeedHighBut.Update(ref gesture);
				dragSpeedLowBut.Update(ref gesture);
				
				if (resumeBut.IsClicked())
				{
					isPaused = false;
					SoundManager.PlaySound("Sound.Tap");
					TriggerPause();
				}
				if (sfxBut.IsClicked())
				{
					SoundManager.EnableSfx(!SoundManager.isSfxEnabled);
					SoundManager.PlaySound("Sound.Tap");					
					sfxDis.Color.A = SoundManager.isSfxEnabled ? 0 : 1;
				}
				if (musicBut.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					SoundManager.EnableMusic(!SoundManager.isMusicEnabled);
					musicDis.Color.A = SoundManager.isMusicEnabled ? 0 : 1;
					SoundManager.PlayMusic("Music.InGame", true);
				}
				// Quit returns at once after switching state, so no further input is processed for
				// this state. The else-if chain means quit takes precedence over the drag-speed
				// buttons.
				if (quitBut.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					tex.Dispose();
					Globals.GetInstance().SetActiveState(new MenuState());
					return;
				}
				else if (dragSpeedHighBut.IsClicked())
				{
					SaveManager.DragSpeedLow = false;
					UpdatedDragSpeeds();
					dragSpeedHighBut.Hide();
					dragSpeedLowBut.Show();
					SoundManager.PlaySound("Sound.Tap");
					// The new drag-speed preference is saved immediately.
					SaveManager.Instance.SaveData();
				}
				else if (dragSpeedLowBut.IsClicked())
				{
					SaveManager.DragSpeedLow = true;
					UpdatedDragSpeeds();
					dragSpeedHighBut.Show();
					dragSpeedLowBut.Hide();
					SoundManager.PlaySound("Sound.Tap");
					SaveManager.Instance.SaveData();
				}
			}
			else
			{
				// Taps advance only TAP steps. Marking the gesture handled stops the same touch
				// from also starting a drag.
				if (gesture.Type == Gesture.GestureType.Tap)
				{
					if (curTutorial.Type == Tutorial.TutorialType.TAP)
					{
						NextTutorial();
						gesture.Handled = true;
					}
				}

				bool bDrag = false;
				if (gesture.Type == Gesture.GestureType.Drag || gesture.Type == Gesture.GestureType.Incomplete)
				{
					if (draggedMonster != null)
					{
						// The dragged monster follows the finger: its X is converted to world
						// coordinates, while Y is used as is because this state only pans
						// horizontally.
						draggedMonster.X = ToWorldX(gesture.Position.X);
						draggedMonster.Y = gesture.Position.Y;
						
						if (gesture.Position.X < MonsterDragScrollX)
						{
							ScrollLeft(dt);
						}
						else if (gesture.Position.X > Globals.GetInstance().GetScreenWidth() - 
							MonsterDragScrollX)
						{
							ScrollRight(dt);
						}
						
						// Crossing either hotel edge drops the monster 1 px inside that edge and
						// ends the gesture.
						if (ToWorldX(gesture.Position.X) <= 0)
						{
							draggedMonster.X = 1;
							DropMonster();
							gesture.Handled = true;
						}
						
						if (ToWorldX(gesture.Position.X) >= hotel.Width)
						{
							draggedMonster.X = hotel.Width - 1;
							DropMonster();
							gesture.Handled = true;
						}
					}
					else
					{
						// Pickup is possible only before the gesture has scrolled, only in a step
						// that allows dragging, and only if the touch started inside the monster's
						// world bounds.
						if (!isMoveDrag)
						{
							if (monster != null && curTutorial.AllowDrag)
							{
								if (Common.Contains(monster.Bounds, ToWorldVector(gesture.StartPosition)))
								{
									bDrag = true;

									draggedMonster = monster;
									monster.Pickup();
								}
							}
						}
						if (!bDrag)
						{
						   // A drag in the same direction raises the fling only when it is faster,
						   // while a drag in the other direction, or from rest, replaces it. For
						   // example, a delta of -30 gives -30 * 0.55 = -16.5 at the low setting
						   // and -630 at the high setting, which the next frame clamps to -50.
						   if (dragScrollSpeed > 0 && gesture.Delta.X >= 0)
						   {
							   if (gesture.Delta.X > dragScrollSpeed)
							   {
							      dragScrollSpeed = gesture.Delta.X * (0.5f + highSpeedMod);
							   }
						   }
						   else if (dragScrollSpeed < 0 && gesture.Delta.X <= 0)
						   {
							   if (gesture.Delta.X < dragScrollSpeed)
							   {
							    dragScrollSpeed = gesture.Delta.X * (0.5f + highSpeedMod);
							   }
						   }
						   else
						   {
							   dragScrollSpeed = gesture.Delta.X * (0.5f + highSpeedMod);
						   }
						   isMoveDrag = true;
						}
					}
				}

				if (bDrag)
					return;
			}
		}
		
		/// <summary>
		/// Reapplies the saved preference: the drag-delta factor 0.5 + highSpeedMod is 0.55 at the
		/// low setting and 21 at the high setting. slowDownMod is 1 with either setting.
		/// </summary>
		private void UpdatedDragSpeeds()
		{
			highSpeedMod = SaveManager.DragSpeedLow ? 0.05f : 20.5f;
			slowDownMod = SaveManager.DragSpeedLow ? 1 : 1;
		}
		
		/// <summary>
		/// Advances one step and applies that step's action once. Past the last step it changes
		/// nothing. HIDESIGNS calls this method again, so a single tap moves two steps.
		/// </summary>
		private void NextTutorial()
		{
			tutIndex += 1;
			if (tutIndex < tutorials.Count)
			{
				curTutorial = tutorials[tutIndex];
				// Silent steps hide the speech bubble and label; every other step shows them.
				if (curTutorial.Type == Tutorial.TutorialType.ACTIONCOMPLETESILENT)
				{
					speechBubble.Color.A = 0;
					speechLabel.Color.A = 0;
				}
				else
				{
					speechBubble.Color.A = 1;
					speechLabel.Color.A = 1;
				}

				speechLabel.Text = curTutorial.Text;
				
				if (curTutorial.Action != null)
				{
					switch (curTutorial.Action.Type)
					{
						case TutorialAction.ActionType.SPAWNMONSTER:
						{
							// Creates the monster in the reception, plays the bell and sets
							// portalTimer to portalTime, which starts the three-second portal
							// animation in Update.
							TutorialMonster m = new TutorialMonster(curTutorial.Action.Param1, aboveHotelNd);
							
							m.AddSprites(monsterNd);
							m.PlaceInRoom(reception);
							m.Spawn();
							SoundManager.PlaySound("Sound.Bell");
							monster = m;
							portalTimer = portalTime;
							break;
						}
						case TutorialAction.ActionType.SETWANT:
						{
							// Action steps that change the monster do nothing while it is null.
							if (monster != null)
							{
								monster.SetWant(curTutorial.Action.Param1);
							}
							break;
						}
						case TutorialAction.ActionType.SETUNHAPPYWANT:
						{
							if (monster != null)
							{
								monster.SetWant(curTutorial.Action.Param1);
								monster.ForceState(TutorialMonster.State.UNHAPPY);
							}
							break;
						}
						case TutorialAction.ActionType.ANGRY:
						{
							if (monster != null)
							{
								monster.ForceState(TutorialMonster.State.ANGRY);
							}
							break;
						}
						case TutorialAction.ActionType.STARTDECREASEHARMONY:
						{
							decreaseHarmony = true;
							break;
						}
						case TutorialAction.ActionType.GAMEOVER:
						{
							gameOver = true;
							break;
						}
						case TutorialAction.ActionType.SHOWSIGNS:
						{
							showAngryLeft = true;
							showUnhappyLeft = true;
							showAngryRight = true;
							showUnhappyRight = true;
							break;
						}
						case TutorialAction.ActionType.HIDESIGNS:
						{
							showAngryLeft = false;
							showUnhappyLeft = false;
							showAngryRight = false;
							showUnhappyRight = false;
							NextTutorial();
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Requires draggedMonster to be non-null. It places the monster in the first room whose
		/// bounds contain its position, or passes null when none does, and always ends the drag.
		/// </summary>
		private void DropMonster()
		{
			bool placed = false;
			
			Vector2 pos = draggedMonster.Position;
			
			// Raises only the hit-test point, not the monster, so a drop over the basement or
			// ground still lands in a ground-floor room.
			if (pos.Y <= Hotel.BasementHeight)
			{
				pos.Y = Hotel.BasementHeight + 1;
			}
			
			foreach (UiRoom r in rooms)
			{
				if (Common.Contains(r.Bounds, pos))
				{
					placed = true;
					draggedMonster.Drop(r);
					break;
				}
			}
			
			if (!placed)
			{
				draggedMonster.Drop(null);
			}
			
			draggedMonster = null;
		}
		
		/// <summary>
		/// Edge auto-scroll at the fixed CameraPanSpeed.
		/// </summary>
		private void ScrollLeft(float dt)
		{
			ScrollLeft(dt, CameraPanSpeed);
		}
		
		private void ScrollRight(float dt)
		{
			ScrollRight(dt, CameraPanSpeed);
		}
		
		/// <summary>
		/// Moves the camera centre by speed * dt. A negative speed reverses the direction, which
		/// the fling code relies on when it calls ScrollRight.
		/// </summary>
		private void ScrollLeft(float dt, float speed)
		{
			Camera2D.Center = new Vector2(
				Camera2D.Center.X - speed * dt,
				Camera2D.Center.Y);
			
			ValidateScroll();
		}
		
		private void ScrollRight(float dt, float speed)
		{
			Camera2D.Center = new Vector2(
				Camera2D.Center.X + speed * dt,
				Camera2D.Center.Y);
			
			ValidateScroll();
		}
		
		/// <summary>
		/// Keeps the view's left edge at or right of maxLeftX and its right edge at or left of
		/// maxRightX, then re-anchors uiNd to the view's left edge. For example, with a 480 px half
		/// width and maxLeftX -2000, the centre never drops below -1520.
		/// </summary>
		private void ValidateScroll()
		{
			if (Camera2D.Center.X < Globals.GetInstance().GetHalfScreenWidth() + maxLeftX)
			{
				Camera2D.Center = new Vector2(
					Globals.GetInstance().GetHalfScreenWidth() + maxLeftX, Camera2D.Center.Y);
			}
			
			if (Camera2D.Center.X > maxRightX - Globals.GetInstance().GetHalfScreenWidth())
			{
				Camera2D.Center = new Vector2(
					maxRightX - Globals.GetInstance().GetHalfScreenWidth(), Camera2D.Center.Y);
			}
			
			uiNd.Position = new Vector2(
				Camera2D.Center.X - Globals.GetInstance().GetHalfScreenWidth(), 0);
		}
		
		/// <summary>
		/// Only X is offset, because this state only moves the camera horizontally.
		/// </summary>
		private Vector2 ToWorldVector(Vector2 screenV)
		{
			return new Vector2(
				Camera2D.Center.X - Globals.GetInstance().GetHalfScreenWidth() + screenV.X,
				screenV.Y);
		}
		
		/// <summary>
		/// Adds the view's left edge to a screen X. For example, with the centre at 1480 and a half
		/// width of 480, screen X 100 maps to world X 1100.
		/// </summary>
		private float ToWorldX(float screenX)
		{
			return Camera2D.Center.X - Globals.GetInstance().GetHalfScreenWidth() + screenX;
		}

		public bool BlocksDraw()
		{
			return false;
		}

		public bool BlocksUpdate()
		{
			return false;
		}
		#endregion
	}
}
