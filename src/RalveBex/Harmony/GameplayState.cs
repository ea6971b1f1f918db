/*
 * Runs one level of the hotel game, from a loading screen through play to the switch to the
 * game-over or menu state. The constructor stores the level settings and builds the layered scene
 * with its loading text. Update skips one tick, then calls Init to build the HUD, hotel, sky and
 * pause dialog, then waits for a tap before play begins. Each play frame advances timers, spawns,
 * game-over checks, hint icons and score, then hands touch input to ProcessGesture. ProcessGesture
 * handles the buttons, the pause menu, dragging monsters between rooms and momentum scrolling of
 * the camera. The fields gesture, draggedMonster, angryMonsters and isPaused are shared by these
 * steps.
 */
using System;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using RalveBex.Framework;
using RalveBex.Framework.UI;
using GestureType = RalveBex.Framework.Gesture.GestureType;

namespace RalveBex.Harmony
{
	/// <summary>
	/// The state of the game that the player is actually playing.
	/// </summary>
	public class GameplayState : GameState
	{
		#region Member Variables 

		/// <summary>
		/// Camera speed in pixels per second used by ScrollLeft/ScrollRight while a dragged monster
		/// is held in an edge zone.
		/// </summary>
		public const float CameraPanSpeed = 700f;

        /// <summary>
        /// Width in screen pixels of the left and right edge zones that scroll the camera during a
        /// monster drag; Init also uses it as a horizontal offset in the pause dialog layout.
        /// </summary>
        public const float MonsterDragScrollX = 150f;
        /// <summary>
        /// Multiplier between dragScrollSpeed and the camera speed it produces; with slowDownMod 1
        /// a stored speed of 50 moves the camera 1000 px per second.
        /// </summary>
        public const float DRAG_MOD = 20f;
        /// <summary>
        /// Decay rate of the momentum scroll, applied once the finger is lifted or the gesture is
        /// handled.
        /// </summary>
        public const float DRAG_SLOW = 9f;

        /// <summary>
        /// Upper bound on the momentum camera speed in pixels per second; the constructor sets it
        /// to 1000.
        /// </summary>
        public float DRAG_MAX = 0f;

        /// <summary>
        /// Signed momentum of a camera drag; positive values move the camera left, negative values
        /// move it right, and 0 means no momentum.
        /// </summary>
        float dragScrollSpeed = 0;
        /// <summary>
        /// Both modifiers are set by UpdatedDragSpeeds from the saved drag-speed option.
        /// </summary>
        float highSpeedMod = 0;
        float slowDownMod = 0;

        /// <summary>
        /// Scroll limits in world X, set by Init from the outermost sky sprites and enforced by
        /// ValidateScroll.
        /// </summary>
        float maxLeftX;
		float maxRightX;

		Gesture gesture;
		/// <summary>
		/// The monster currently held by the finger, or null; DropMonster clears it.
		/// </summary>
		UiMonster draggedMonster;

		/// <summary>
		/// Set once a drag has been treated as a camera scroll, so the same touch cannot pick up a
		/// monster later in the drag.
		/// </summary>
		bool isMoveDrag = false;

		Node hotelNd;
		Node monsterNd;
		Node hotelForeNd;
		Node aboveHotelNd;
		Node uiNd;
		Node loadNd;

		/// <summary>
		/// Loading sequence flags read by Update: skipTick delays Init by one frame, initOver marks
		/// Init as done, and initCycle stays true until the player taps.
		/// </summary>
		bool initCycle = true;
		bool initOver = false;
		bool skipTick = false;
		Sprite spLoadTxt1;
		Sprite spLoadTxt2;

		bool isPaused;
		bool showWants;

		string key;
		Hotel hotel;
		UiRoom reception;
		List<UiRoom> rooms;
		List<UiMonster> monsters;
		/// <summary>
		/// Not-happy monsters, newest first; ProcessGesture checks this list before the others when
		/// picking a monster up.
		/// </summary>
		List<UiMonster> angryMonsters;

		SpriteT angryLSp, angryRSp;
		SpriteT unhappyLSp, unhappyRSp;

		HarmonyBar hBar;
		Button infoBut;
		Sprite disableInfoSp;
		Button pauseBut;
		Sprite scoreHud;
		Sprite scoreCoin;
		Label scoreText;

		public const float PORTAL_X = -250f;
		public const float PORTAL_Y = 250f;
		Sprite portalSp;
		/// <summary>
		/// portalTimer counts down from portalTime after each spawn; the first and last
		/// portalFadeTime seconds of that span fade the portal in and out.
		/// </summary>
		float portalTimer;
		float portalTime;
		float portalFadeTime;

		Sprite hotelSignOn;
		Sprite hotelSignOff;
		/// <summary>
		/// hotelSignTimer counts down; below 0 the sign shows off, and below hotelSignOffTime it is
		/// reset and shows on.
		/// </summary>
		float hotelSignTimer;
		float hotelSignOffTime;

		Sprite blkFade;
		/// <summary>
		/// fadeInTimer drives the black overlay from opaque to clear at the start; fadeOutTimer
		/// drives it back to opaque after game over.
		/// </summary>
		float fadeOutTimer, fadeInTimer;

		int floors, roomsPerFloor, specialRooms, numInitMonsters;
		bool gameOver;
		bool isTimed;
		/// <summary>
		/// Limit compared with StatsManager.Instance.TimeTaken when the level is timed; the
		/// constructor sets it to 180.
		/// </summary>
		float TIMED_TIME;

		// Pause stuff
		Sprite pauseDlg;
		Button resumeBut, quitBut, musicBut, sfxBut, dragSpeedHighBut, dragSpeedLowBut;
		Sprite sfxDis, musicDis;
		#endregion

		#region Initialisation

		/// <summary>
		/// Sets up the layers and the loading screen; the level itself is built by Init
		/// </summary>
		public GameplayState(string key, int floors, int roomsPerFloor, int specialRooms, int numInitMonsters, bool isTimed)
		{
			this.key = key;
			this.floors = floors;
			this.roomsPerFloor = roomsPerFloor;
			this.specialRooms = specialRooms;
			this.numInitMonsters = numInitMonsters;
			this.isTimed = isTimed;

			// Only the layers and loading screen are built here; the level itself is built later
			// by Init, called from Update.
			AddLayers(this, out hotelNd, out monsterNd, out hotelForeNd, out aboveHotelNd, out uiNd, out loadNd, out spLoadTxt1, out spLoadTxt2);

			rooms = new List<UiRoom>();
			monsters = new List<UiMonster>();
			angryMonsters = new List<UiMonster>();
			gesture = new Gesture();

			// skipTick makes the first Update do nothing, so at least one frame with the loading
			// layer can be drawn before Init runs.
			initCycle = true;
			skipTick = true;
			fadeInTimer = 2f;
			hotelSignOffTime = -0.5f;
			portalTime = 3f;
			portalFadeTime = 0.5f;
			DRAG_MAX = 1000f;
			TIMED_TIME = 180f;
			showWants = true;

			// Registers this scene so Update is called each frame.
			ScheduleUpdate();
		}

		/// <summary>
		/// Adds a hotel scene's layers in drawing order; the last, the loading layer, shows the loading text
		/// (spLoadTxt1) until Update swaps in the ready text (spLoadTxt2)
		/// </summary>
		internal static void AddLayers(Scene scene, out Node hotelNd, out Node monsterNd, out Node hotelForeNd, out Node aboveHotelNd, out Node uiNd, out Node loadNd, out Sprite spLoadTxt1, out Sprite spLoadTxt2)
		{
			hotelNd = new Node();
			monsterNd = new Node();
			hotelForeNd = new Node();
			aboveHotelNd = new Node();
			uiNd = new Node();
			loadNd = new Node();
			// Layers are added in drawing order, so each later layer covers the ones before it and
			// the loading layer covers everything.
			scene.AddChild(hotelNd);
			scene.AddChild(monsterNd);
			scene.AddChild(hotelForeNd);
			scene.AddChild(aboveHotelNd);
			scene.AddChild(uiNd);
			scene.AddChild(loadNd);

			loadNd.AddChild(new Sprite("UI.Loading.Background"));
			spLoadTxt1 = new Sprite("UI.Loading.Load");
			spLoadTxt1.CenterSprite();
			spLoadTxt1.X = Globals.GetInstance().GetHalfScreenWidth();
			spLoadTxt1.Y = Globals.GetInstance().GetHalfScreenHeight();
			loadNd.AddChild(spLoadTxt1);
			// The ready text is created here but not attached; Update adds it once Init finishes.
			spLoadTxt2 = new Sprite("UI.Loading.Ready");
			spLoadTxt2.CenterSprite();
			spLoadTxt2.X = spLoadTxt1.X;
			spLoadTxt2.Y = spLoadTxt1.Y;
		}

		/// <summary>
		/// Initialises the level and all other objects
		/// </summary>
		public void Init()
		{
			#region Game Session Objects
			StatsManager.Instance.ResetStats ();

			// Session singletons are reset or created before the monster wants are checked against
			// them.
			RoomSafe.GetInstance();
			MonsterManager.Reset();
			WantSafe.GetInstance();

			// A failed check is only logged; the level still loads.
			if(!MonsterManager.GetInstance().ValidateMonsterWants())
			{
				Console.WriteLine("ERROR: Some monsters have wants that can't be fulfilled.");
			}
			#endregion

			#region UI
			angryLSp = new SpriteT("UI.Alerts.Tileset", 2, 1);
			angryLSp.SetTile(1, 0);

			angryLSp.X = -10f;
			angryLSp.Y = Globals.GetInstance().GetScreenHeight() - (-10 + angryLSp.GetHeight());
			// The edge hint icons start hidden; the hint section of Update sets their alpha each
			// frame.
			angryLSp.Color.A = 0f;
			uiNd.AddChild(angryLSp);

			angryRSp = new SpriteT ("UI.Alerts.Tileset", 2, 1);
			angryRSp.SetTile(1, 0);
			angryRSp.X = Globals.GetInstance ().GetScreenWidth () - (-10 + angryLSp.GetWidth());
			angryRSp.Y = angryLSp.Y;
			angryRSp.FlipU = true;
			angryRSp.Color.A = 0f;
			uiNd.AddChild (angryRSp);

			unhappyLSp = new SpriteT ("UI.Alerts.Tileset", 2, 1);
			unhappyLSp.SetTile(0, 0);
			unhappyLSp.X = angryLSp.X;
			unhappyLSp.Y = angryRSp.Y - (10 + angryLSp.GetWidth ());
			unhappyLSp.Color.A = 0f;
			uiNd.AddChild (unhappyLSp);

			unhappyRSp = new SpriteT ("UI.Alerts.Tileset", 2, 1);
			unhappyRSp.SetTile(0, 0);
			unhappyRSp.X = angryRSp.X;
			unhappyRSp.Y = unhappyLSp.Y;
			unhappyRSp.FlipU = true;
			unhappyRSp.Color.A = 0f;
			uiNd.AddChild (unhappyRSp);

			pauseBut = new Button(uiNd, 20, 10, "UI.Buttons.Pause");
			infoBut = new Button(uiNd, Globals.GetInstance().GetScreenWidth() - (20 + ResourceManager.GetInstance().GetTexture("UI.Buttons.Info").Width), 10, "UI.Buttons.Info");
			disableInfoSp = new Sprite("UI.Disable.Small");
			// Half the size difference between the disable overlay and the info button, used to
			// centre the overlay on the button.
			float xOffset = (ResourceManager.GetInstance().GetTexture("UI.Disable.Small").Width - ResourceManager.GetInstance().GetTexture("UI.Buttons.Info").Width)/2f;
			disableInfoSp.X = infoBut.GetX() - xOffset;
			disableInfoSp.Y = infoBut.GetY() - xOffset;
			disableInfoSp.Color.A = 0f;
			uiNd.AddChild(disableInfoSp);

			hBar = new HarmonyBar();
			hBar.X = Globals.GetInstance().GetHalfScreenWidth() - (hBar.Width/2);
			hBar.Y = 5;
			uiNd.AddChild(hBar);

			scoreHud = new Sprite("UI.Score.HUD");
			scoreHud.X = Globals.GetInstance().GetHalfScreenWidth() - (scoreHud.TextureInfo.Texture.Width/2);
			scoreHud.Y = Globals.GetInstance().GetScreenHeight() - scoreHud.TextureInfo.Texture.Height;
			uiNd.AddChild(scoreHud);

			scoreCoin = new Sprite("UI.Score.Coin");
			scoreCoin.X = scoreHud.X + 10;
			scoreCoin.Y = scoreHud.Y + 10;
			uiNd.AddChild(scoreCoin);

			scoreText = new Label();
			scoreText.Position = new Vector2((int)scoreHud.X + 50, (int)scoreHud.Y);
			scoreText.Text = "00000";
			scoreText.FontMap = ResourceManager.GetInstance().GetMenuFontmap(60);
			uiNd.AddChild(scoreText);
			#endregion

			// The hotel must exist before the sky, ground and walls are placed, since their
			// positions depend on hotel.Width.
			hotel = HotelManager.CreateHotel(key, floors, roomsPerFloor, specialRooms, numInitMonsters);

			#region Hotel Floors/Sky
			Sprite bg = new Sprite("Outside.Sky");
			bg.X = -ResourceManager.GetInstance().GetTexture("Outside.Sky").Width;
			hotelNd.AddChild(bg);

			bg = new Sprite("Outside.Sky");
			bg.X = -ResourceManager.GetInstance().GetTexture("Outside.Sky").Width * 2;
			// The left limit is the left edge of the second sky sprite, two sky widths left of the
			// hotel.
			maxLeftX = bg.X;
			hotelNd.AddChild(bg);

			bg = new Sprite("Outside.Sky");
			bg.X = hotel.Width;
			hotelNd.AddChild(bg);

			bg = new Sprite("Outside.Sky");
			bg.X = hotel.Width + ResourceManager.GetInstance().GetTexture("Outside.Sky").Width;
			// The right limit is the far edge of the last sky sprite, so the view can travel two
			// sky widths past each side of the hotel.
			maxRightX = bg.X + ResourceManager.GetInstance().GetTexture("Outside.Sky").Width;
			hotelNd.AddChild(bg);

			hotelSignOn = new Sprite("Outside.Sign.On");
			hotelSignOn.X = 0-(hotelSignOn.TextureInfo.Texture.Width + 30);
			hotelSignOn.Y = 220f;
			hotelNd.AddChild(hotelSignOn);

			hotelSignOff = new Sprite("Outside.Sign.Off");
			hotelSignOff.X = hotelSignOn.X;
			hotelSignOff.Y = hotelSignOn.Y;
			// The off sign starts hidden; the sign section of Update toggles the two sprites.
			hotelSignOff.Color.A = 0;
			hotelNd.AddChild(hotelSignOff);

			portalSp = new Sprite("Outside.Portal");
			portalSp.CenterSprite();
			portalSp.X = PORTAL_X;
			portalSp.Y = PORTAL_Y;
			hotelNd.AddChild(portalSp);

			// One basement sprite per unit of hotel.FloorWidth, each RoomWidth apart.
			for (int i = 0; i < hotel.FloorWidth; i++)
			{
				Sprite ment = new Sprite("Floors.Base.Ment");
				ment.X = i * Hotel.RoomWidth;
				ment.Y = Hotel.BasementHeight - (ment.TextureInfo.Texture.Height + Hotel.FloorBoardHeight);
				hotelNd.AddChild(ment);
			}

			// Rooms are laid out floor by floor from x 0; each room advances x by RoomWidth times
			// the tiles it occupies, and each floor resets x and rises by FloorHeight.
			Vector2 pos = new Vector2(0f, Hotel.BasementHeight); // Blank Space at bottom
			for (int i = 0; i < hotel.GetFloors(); i++)
			{
				foreach(Room r in hotel.GetRoomsOnFloor(i))
				{
					rooms.Add(Hotel.GenerateRoom (pos, r));
					// The reception is the first room generated, the first room on floor 0;
					// spawned monsters are placed there.
					if (reception == null)
					{
						reception = rooms[0];
					}
					pos.X = pos.X + (Hotel.RoomWidth * r.GetTilesOccupied ());
				}
				pos.X = 0;
				pos.Y = pos.Y + Hotel.FloorHeight;
			}

			// Each room splits its sprites between the back layer and the foreground layer so
			// monsters can appear between them.
			foreach(UiRoom u in rooms)
			{
				u.addSpritesToBackNode (hotelNd);
				u.addSpritesToForeNode (hotelForeNd);
			}

			Sprite tmp = new Sprite("Walls.Outer.1");
			tmp.Y = Globals.GetInstance().GetScreenHeight() - ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			tmp.X = -35f;
			tmp.FlipU = true;
			hotelForeNd.AddChild(tmp);

			tmp = new Sprite("Walls.Outer.1");
			tmp.Y = Globals.GetInstance().GetScreenHeight() - ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			tmp.X = hotel.Width - DRAG_MOD;
			hotelForeNd.AddChild(tmp);

			tmp = new Sprite("Outside.Ground");
			tmp.X = -ResourceManager.GetInstance().GetTexture("Outside.Ground").Width;
			hotelForeNd.AddChild(tmp);

			tmp = new Sprite("Outside.Ground");
			tmp.X = -ResourceManager.GetInstance().GetTexture("Outside.Ground").Width * 2;
			hotelForeNd.AddChild(tmp);

			tmp = new Sprite("Outside.Ground");
			tmp.X = hotel.Width;
			hotelForeNd.AddChild(tmp);

			tmp = new Sprite("Outside.Ground");
			tmp.X = hotel.Width + ResourceManager.GetInstance().GetTexture("Outside.Ground").Width;
			hotelForeNd.AddChild(tmp);

			tmp = new Sprite("Walls.Outer.2");
			tmp.Y = Globals.GetInstance().GetScreenHeight() - ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			tmp.X = -35f;
			tmp.FlipU = true;
			hotelForeNd.AddChild(tmp);

			tmp = new Sprite("Walls.Outer.2");
			tmp.Y = Globals.GetInstance().GetScreenHeight() - ResourceManager.GetInstance().GetTexture("Walls.Outer.1").Height;
			tmp.X = hotel.Width - DRAG_MOD;
			hotelForeNd.AddChild(tmp);
			#endregion

			#region Pause Stuff
			pauseDlg = new Sprite("UI.Pause.Dialog");
			pauseDlg.CenterSprite();
			pauseDlg.X = Globals.GetInstance().GetHalfScreenWidth();
			pauseDlg.Y = Globals.GetInstance().GetHalfScreenHeight();
			pauseDlg.Color.A = 0;
			uiNd.AddChild(pauseDlg);

			resumeBut = new Button(uiNd, Globals.GetInstance().GetHalfScreenWidth(), Globals.GetInstance().GetHalfScreenHeight() + 100, "UI.Pause.Button.Resume");
			resumeBut.CenterSprite();
			resumeBut.SetAlpha(0);

			quitBut = new Button(uiNd, Globals.GetInstance().GetHalfScreenWidth(), Globals.GetInstance().GetHalfScreenHeight() - MonsterDragScrollX, "UI.Pause.Button.Quit");
			quitBut.CenterSprite();
			quitBut.SetAlpha(0);

			// Same centring offset as for the info button, for the larger disable overlays on the
			// music and sfx buttons.
			float disOffset = (ResourceManager.GetInstance().GetTexture("UI.Disable").Width - ResourceManager.GetInstance().GetTexture("UI.Pause.Button.Music").Width)/2f;

			musicBut = new Button(uiNd, Globals.GetInstance().GetHalfScreenWidth() - MonsterDragScrollX, Globals.GetInstance().GetHalfScreenHeight() - 25, "UI.Pause.Button.Music");
			musicBut.CenterSprite();
			musicBut.SetAlpha(0);

			musicDis = new Sprite("UI.Disable");
			musicDis.X = musicBut.GetX() - disOffset;
			musicDis.Y = musicBut.GetY() - disOffset;
			musicDis.Color.A = 0;
			uiNd.AddChild(musicDis);

			sfxBut = new Button(uiNd, Globals.GetInstance().GetHalfScreenWidth() + MonsterDragScrollX, Globals.GetInstance().GetHalfScreenHeight() - 25, "UI.Pause.Button.Sfx");
			sfxBut.CenterSprite();
			sfxBut.SetAlpha(0);

			sfxDis = new Sprite("UI.Disable");
			sfxDis.X = sfxBut.GetX() - disOffset;
			sfxDis.Y = sfxBut.GetY() - disOffset;
			sfxDis.Color.A = 0;
			uiNd.AddChild(sfxDis);

			// Both drag-speed buttons share one position; TriggerPause and the click handlers show
			// only one of them at a time.
			dragSpeedHighBut = new Button(uiNd, Globals.GetInstance().GetHalfScreenWidth(), Globals.GetInstance().GetHalfScreenHeight() - 25, "UI.Pause.Button.Drag.Low");
			dragSpeedHighBut.CenterSprite();
			dragSpeedHighBut.SetAlpha(0);

			dragSpeedLowBut = new Button(uiNd, Globals.GetInstance().GetHalfScreenWidth(), Globals.GetInstance().GetHalfScreenHeight() - 25, "UI.Pause.Button.Drag.High");
			dragSpeedLowBut.CenterSprite();
			dragSpeedLowBut.SetAlpha(0);

			// Sets highSpeedMod and slowDownMod from the saved option before any gesture is
			// processed.
			UpdatedDragSpeeds();
			#endregion

			blkFade = new Sprite("Dot.Blk");
			// A single dot scaled to cover the screen; its alpha is driven by the fade timers.
			blkFade.Scale = new Vector2 (Globals.GetInstance ().GetScreenWidth (), Globals.GetInstance ().GetScreenHeight ());
			uiNd.AddChild(blkFade);

			WantsDialog.ShowWants = true;

			// The camera starts at the left scroll limit, and the UI and loading layers are moved
			// to match it so they sit on screen.
			this.Camera2D.Center = new Vector2(Globals.GetInstance().GetHalfScreenWidth() + maxLeftX, this.Camera2D.Center.Y);
			uiNd.Position = new Vector2(Camera2D.Center.X - Globals.GetInstance().GetHalfScreenWidth(), 0);
			loadNd.Position = uiNd.Position;
		}
		#endregion

		#region Main Update
		/// <summary>
		/// Main game update
		/// </summary>
		/// <param name="dt"></param>
		public override void Update(float dt)
		{
			// The loading sequence takes three stages: one skipped tick, one tick that runs Init,
			// then ticks that wait for a tap.
			if (initCycle) 
			{
				if (skipTick) 
				{
					skipTick = false;
				}
				else if (!initOver) 
				{
					Init ();
					initOver = true;
					loadNd.RemoveChild (spLoadTxt1, false);
					loadNd.AddChild (spLoadTxt2);
				} 
				else 
				{
					// Same touch lifecycle as in ProcessGesture: an empty touch list expires the
					// gesture, and a new touch after expiry starts a fresh one.
					List<TouchData> list = Touch.GetData (0);
					if (list.Count == 0) 
					{
						if (gesture.Expired) {
							return;
						}
						gesture.Expired = true;
					} 
					else 
					{
						if (gesture.Expired)
							gesture = new Gesture ();
					}
					gesture.UpdateGesture (dt, list);

					if (gesture.Type == GestureType.Tap) 
					{
						initCycle = false;

						// Play starts on the tap: the spawn immunity counter is decremented, the
						// loading layer removed and the in-game music started.
						HotelManager.MonsterSpawnImmunityTime--;
						RemoveChild (loadNd, false);
						RalveBex.Framework.SoundManager.PlayMusic("Music.InGame", true);
					}
				}
			} 
			else 
			{

				if (!isPaused) 
				{
					#region Update Misc
					// Alpha is fadeInTimer / 2, so the overlay goes from 1 to 0 over two seconds;
					// 0.5 s in, the timer is 1.5 and the alpha 0.75.
					if (fadeInTimer > 0) 
					{
						fadeInTimer -= dt;
						if (fadeInTimer < 0) 
							fadeInTimer = 0;
						blkFade.Color.A = fadeInTimer / 2;
					}
					if (!gameOver) 
					{
						StatsManager.Instance.Update (dt);
					}
					#endregion

					#region Hotel Sign Update
					// Once the timer drops below 0 the sign switches off, and the alpha check
					// plays the flicker sound only once; below -0.5 it is set to a random value
					// from Common.Random.Next(1, 10) and switches back on.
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
						SoundManager.PlaySound ("Sound.Flicker");
					}
					#endregion

					#region Create Spawned Monster
					// At most one spawned monster is taken per frame; it is placed in the
					// reception and restarts the portal timer.
					Monster m = MonsterManager.GetInstance().GetSpawnedMonster();
					if (m != null)
					{
						UiMonster newMonster = new UiMonster(m.GetMonsterImage(), m, aboveHotelNd);
						newMonster.AddSprites(monsterNd);
						newMonster.PlaceInRoom(reception);
						newMonster.Spawn();
						SoundManager.PlaySound("Sound.Bell");
						monsters.Add(newMonster);
						portalTimer = portalTime;
					}

					// With portalTime 3 and fade 0.5, a timer of 2.75 gives alpha 0.5 while fading
					// in, 0.25 gives 0.5 while fading out, and 0 or below hides the portal; the
					// rotation is -90 degrees per second converted to radians.
					if (portalTimer >= 0) 
					{
						portalTimer -= dt;
						portalSp.Rotate(dt * -90f * 0.017453292f);
						if (portalTimer > portalTime-portalFadeTime)
						{
							portalSp.Color.A = 1f-((portalTimer - (portalTime-portalFadeTime))/portalFadeTime);
						} 
						else if (portalTimer > 0f && portalTimer < portalFadeTime) 
						{
							portalSp.Color.A = portalTimer / portalFadeTime;
						} 
						else 
						{
							portalSp.Color.A = 1f;
						}
						if (portalTimer <= 0) 
						{
							portalSp.Color.A = 0;
						}
					}
					#endregion

					#region Game Over?
					// fadeOutTimer is 0 only on the first game-over frame, so the crowd sound
					// plays once; after three seconds of fading the state switches to
					// GameOverState.
					if (gameOver)
					{
						if (fadeOutTimer == 0) 
						{

							SoundManager.PlaySound ("Sound.Crowd");
						}
						if (fadeOutTimer >= 3) 
						{
							SoundManager.StopAll ();
							Globals.GetInstance ().SetActiveState (new GameOverState ());
							return;
						} 
						else 
						{
							fadeOutTimer += dt;
							if (fadeOutTimer > 3)
								fadeOutTimer = 3;

							blkFade.Color.A = fadeOutTimer / 3;

						}
					} 
					else 
					{
						// Monsters and harmony advance only while the game is not over; harmony
						// reaching 0, or the time limit in a timed level, ends the game.
						MonsterManager.GetInstance ().Update (dt);
						if (MonsterManager.GetInstance ().GetHarmony () == 0) 
						{
							gameOver = true;
						}
						if (isTimed && StatsManager.Instance.TimeTaken >= TIMED_TIME) 
						{
							gameOver = true;
						}
					}
					#endregion

					#region Change Hint Icons
					// Each flag records whether an angry or unhappy monster lies wholly outside
					// the view on that side.
					bool showLA = false;
					bool showLU = false;

					bool showRA = false;
					bool showRU = false;
					foreach (UiMonster m2 in monsters) 
					{
						m2.Update (dt);
						if (m2.Datamodel.GetMood () == MH_MOOD.ANGRY) 
						{
							// The view spans from Camera2D.Center.X minus half the screen width to
							// the centre plus half; a monster counts as off-screen left when its
							// right edge is at or past the left edge.
							if ((m2.RightX <= Camera2D.Center.X - Globals.GetInstance ().GetHalfScreenWidth ())) 
							{
								showLA = true;
							} 
							else if (m2.LeftX >= Camera2D.Center.X + Globals.GetInstance ().GetHalfScreenWidth ()) 
							{
								showRA = true;
							}
						} 
						else if (m2.Datamodel.GetMood () == MH_MOOD.UNHAPPY) 
						{
							if ((m2.RightX <= Camera2D.Center.X - Globals.GetInstance ().GetHalfScreenWidth ())) 
							{
								showLU = true;
							} 
							else if (m2.LeftX >= Camera2D.Center.X + Globals.GetInstance ().GetHalfScreenWidth ()) 
							{
								showRU = true;
							}
						}
					}

					foreach (UiRoom u in rooms) 
					{
						u.Update (dt);
					}

					if (showLA) 
					{
						angryLSp.Color.A = 1;
					} 
					else 
					{
						angryLSp.Color.A = 0;
					}
					if (showRA) 
					{
						angryRSp.Color.A = 1;
					} 
					else 
					{
						angryRSp.Color.A = 0;
					}

					if (showLU) {
						unhappyLSp.Color.A = 1;
					} else {
						unhappyLSp.Color.A = 0;
					}
					if (showRU) {
						unhappyRSp.Color.A = 1;
					} else {
						unhappyRSp.Color.A = 0;
					}
					#endregion

					#region Update Score Label
					// The score is zero-padded to five digits: 42 becomes "00042", and values of
					// 99999 or more show as "99999".
					if (MonsterManager.GetInstance().CanUpdateScore())
					{
						int newScore = MonsterManager.GetInstance().GetScore(monsters);
						StatsManager.Instance.Coins = newScore;
						if (newScore < 99999) 
						{
							string score = newScore.ToString();
							for (int i = score.Length; i < 5; i++) 
							{
								score = "0" + score;
							}
							scoreText.Text = score;
						} 
						else 
						{
							scoreText.Text = "99999";
						}
					}
					#endregion

					// Harmony is read after MonsterManager has updated this frame, so the bar
					// shows the current value.
					hBar.SetProgress(MonsterManager.GetInstance().GetHarmony());
				}

				// Gestures run even while paused, so the pause menu stays usable; the layer
				// switching below also runs while paused.
				ProcessGesture(dt);

				foreach (UiMonster m2 in monsters)
				{
					// Switch UiMonsters from background to foregrounds nodes, and vice versa
					bool switched = false;
					// A monster moves between the monster layer and the above-hotel layer when
					// ShouldBeInForeground changes; switched stops the re-add below from running
					// in the same frame.
					if (m2.ShouldBeInForeground () && monsterNd.Children.Contains (m2.GetContainer ())) {
						m2.RemoveSprites (monsterNd);
						m2.AddSprites (aboveHotelNd);
						switched = true;
					} else if (!m2.ShouldBeInForeground () && aboveHotelNd.Children.Contains (m2.GetContainer ())) {
						m2.RemoveSprites (aboveHotelNd);
						m2.AddSprites (monsterNd);
						switched = true;
					}

					// Switch High/Low mood toggle order is a UiMonster mood toggles from UNHAPPY -> ANGRY or vice versa.
					// Leave monsters that have always been angry at the front.
					if (switched == false && m2.IsNotHappy ()) {
						// Removing and re-adding the sprites to the same layer moves them to the
						// end of that layer's children; a newly not-happy monster is also put
						// first in angryMonsters.
						Node layer = m2.ShouldBeInForeground () ? aboveHotelNd : monsterNd;
						m2.RemoveSprites (layer);
						m2.AddSprites (layer);
						if (!angryMonsters.Contains (m2)) {
							angryMonsters.Insert (0, m2);
						}
					}
					// A monster leaves angryMonsters as soon as it is no longer not-happy, losing
					// its pickup priority.
					if (!m2.IsNotHappy () && angryMonsters.Contains (m2)) {
						angryMonsters.Remove (m2);
					}
				}
			}
		}
		#endregion

		#region Update Utilities
		/// <summary>
		/// Manages gestures from the touch screen
		/// </summary>
		/// <param name="dt"></param>
		void ProcessGesture(float dt)
		{
            // Momentum scrolling runs every frame, even with no touch; the finger's direction is
            // reversed, so a rightward drag moves the camera left.
            if (dragScrollSpeed != 0) 
            {
                if (dragScrollSpeed < 0) 
                {
                    // With DRAG_MAX 1000, DRAG_MOD 20 and slowDownMod 1 the stored speed is capped
                    // at 50, which moves the camera 1000 px per second.
                    if (dragScrollSpeed < -(DRAG_MAX / (DRAG_MOD * slowDownMod))) 
                    {
                        dragScrollSpeed = -(DRAG_MAX / (DRAG_MOD * slowDownMod));
                    }
                    ScrollRight(dt, -dragScrollSpeed * (DRAG_MOD * slowDownMod));
                    if (gesture.Handled || gesture.Expired) 
                    {
                        // Decay starts only when the finger is lifted or the gesture is handled:
                        // 20 * 9 = 180 units per second, so a speed of 50 reaches 0 in about 0.28
                        // s, clamped so it never changes sign.
                        dragScrollSpeed += (DRAG_MOD * slowDownMod) * DRAG_SLOW * dt;
                        if (dragScrollSpeed > 0) 
                        {
                            dragScrollSpeed = 0;
                        }
                    }
                }
                if (dragScrollSpeed > 0) 
                {
                    if (dragScrollSpeed > (DRAG_MAX / (DRAG_MOD * slowDownMod))) 
                    {
                        dragScrollSpeed = (DRAG_MAX / (DRAG_MOD * slowDownMod));
                    }
                    ScrollRight(dt, -dragScrollSpeed * (DRAG_MOD * slowDownMod));
                    if (gesture.Handled || gesture.Expired) 
                    {
                        dragScrollSpeed -= (DRAG_MOD * slowDownMod) * DRAG_SLOW * dt;
                        if (dragScrollSpeed < 0) 
                        {
                            dragScrollSpeed = 0;
                        }
                    }
                }
            }

			// Lifting the finger drops any held monster and expires the gesture; later empty
			// frames return at once, after the momentum step above.
			List<TouchData> list = Touch.GetData(0);
			if (list.Count == 0)
			{
				if (gesture.Expired == true) 
				{
					return;
				}
				if (draggedMonster != null) 
				{
					DropMonster ();
				}
				gesture.Expired = true;
			} 
			else 
			{
				// A touch after expiry starts a new gesture and clears isMoveDrag, so the new
				// touch may pick up a monster again.
				if (gesture.Expired == true) 
				{
					isMoveDrag = false;
					gesture = new Gesture ();
				}
			}

			// A handled gesture is ignored until the finger is lifted; this happens after a
			// monster is dropped at the hotel edge.
			if (gesture.Handled == true) 
			{
				return;
			}

			gesture.UpdateGesture(dt, list);

			// Both buttons are updated before the pause check, so pause and info stay clickable
			// while paused.
			infoBut.Update(ref gesture);
			pauseBut.Update(ref gesture);

			if (pauseBut.IsClicked ()) 
			{
				isPaused = !isPaused;
				SoundManager.PlaySound ("Sound.Tap");
				TriggerPause ();
			}

			// The pause menu buttons are updated only while paused; quitting switches to MenuState
			// and returns at once.
			if (isPaused) 
			{
				resumeBut.Update(ref gesture);
				quitBut.Update(ref gesture);
				sfxBut.Update(ref gesture);
				musicBut.Update(ref gesture);
				dragSpeedHighBut.Update(ref gesture);
				dragSpeedLowBut.Update(ref gesture);

				if (resumeBut.IsClicked ()) 
				{
					isPaused = false;
					SoundManager.PlaySound ("Sound.Tap");
					TriggerPause ();
				}
				
				if (sfxBut.IsClicked ()) 
				{
					RalveBex.Framework.SoundManager.EnableSfx(!RalveBex.Framework.SoundManager.isSfxEnabled);
					SoundManager.PlaySound ("Sound.Tap");
					sfxDis.Color.A = RalveBex.Framework.SoundManager.isSfxEnabled ? 0f : 1f;
				}

				if (musicBut.IsClicked()) 
				{
					SoundManager.PlaySound("Sound.Tap");
					RalveBex.Framework.SoundManager.EnableMusic(!RalveBex.Framework.SoundManager.isMusicEnabled);
					musicDis.Color.A = SoundManager.isMusicEnabled ? 0f : 1f;
					RalveBex.Framework.SoundManager.PlayMusic("Music.InGame", true);
				}
				
				if (quitBut.IsClicked ()) 
				{
					SoundManager.PlaySound ("Sound.Tap");
					Globals.GetInstance ().SetActiveState (new MenuState ());
					return;
				}

                // Only one drag-speed button is shown; clicking it flips the saved option,
                // recomputes the modifiers, swaps the visible button and saves.
                if (dragSpeedHighBut.IsClicked()) 
                {
                    SaveManager.DragSpeedLow = false;
                    UpdatedDragSpeeds();
                    dragSpeedHighBut.Hide();
                    dragSpeedLowBut.Show();
                    SoundManager.PlaySound("Sound.Tap");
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

			// Toggling want visibility updates the shared WantsDialog flag and the overlay, then
			// asks every monster to refresh its want display.
			if (infoBut.IsClicked()) 
			{
				SoundManager.PlaySound ("Sound.Tap");
				showWants = !showWants;
				WantsDialog.ShowWants = showWants;
				if (showWants)
				{
					disableInfoSp.Color.A = 0f;
				} 
				else 
				{
					disableInfoSp.Color.A = 1f;
				}
				foreach (UiMonster m in monsters) 
				{
					m.UpdateWantVisibility ();
				}
			}

			// While paused, monster dragging and camera dragging are skipped.
			if (isPaused) 
			{
				return;
			}


			bool grabbedMonster = false;
			if (gesture.Type == GestureType.Drag) 
			{
				if (draggedMonster != null)
				{
					// The held monster follows the finger; X is converted to world space, and Y is
					// used as given since the camera only moves horizontally.
					draggedMonster.X = ToWorldX (gesture.Position.X);
					draggedMonster.Y = gesture.Position.Y;

					// Holding a monster within 150 px of a screen edge scrolls the camera toward
					// that edge at CameraPanSpeed.
					if (gesture.Position.X < MonsterDragScrollX) 
					{
						ScrollLeft (dt);
					} 
					else if (gesture.Position.X > Globals.GetInstance ().GetScreenWidth () - MonsterDragScrollX) 
					{
						ScrollRight (dt);
					}

					// Dragging past either end of the hotel puts the monster 1 px inside it, drops
					// it and marks the gesture handled.
					if (ToWorldX (gesture.Position.X) <= 0f)
					{
						draggedMonster.X = 1f;
						DropMonster ();
						gesture.Handled = true;
					}
					if (ToWorldX (gesture.Position.X) >= hotel.Width) 
					{
						draggedMonster.X = hotel.Width - 1f;
						DropMonster ();
						gesture.Handled = true;
					}
				} 
				else 
				{
					// A pickup is tried from the drag's start position only, checking not-happy
					// monsters first and then the rest, and only if the drag has not already
					// become a camera scroll.
					if (!isMoveDrag)
					{
						foreach (UiMonster m in angryMonsters)
						{
							if (m.Bounds.Contains(ToWorldVector(gesture.StartPosition)))
							{
								grabbedMonster = true;
								draggedMonster = m;
								m.Pickup ();
								break;
							}
						}

						if (draggedMonster == null)
						{
							foreach (UiMonster m in monsters) 
							{
								if (!angryMonsters.Contains(m) && m.Bounds.Contains(ToWorldVector(gesture.StartPosition)))
								{
									grabbedMonster = true;
									draggedMonster = m;
									m.Pickup ();
									break;
								}
							}
						}
					}

					// In the same direction, the momentum changes only when the new delta is
					// larger than it; an opposite or zero momentum is replaced. The delta is
					// scaled by 0.5 + highSpeedMod, and the cap applies on the next frame.
					if (grabbedMonster == false) 
					{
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
		}

        /// <summary>
        /// With the low option highSpeedMod is 0.05, so a delta of 4 gives a momentum of 2.2;
        /// otherwise it is 20.5, and the same delta gives 84, capped to 50.
        /// </summary>
        void UpdatedDragSpeeds() 
        {
            highSpeedMod = SaveManager.DragSpeedLow ? 0.05f : 20.5f;
            slowDownMod = SaveManager.DragSpeedLow ? 1f : 1f;
        }

		/// <summary>
		/// Display pause overlay
		/// </summary>
		void TriggerPause()
		{
			// Showing the menu also sets the sound disable overlays from the current sound flags
			// and shows the drag-speed button matching the saved option; hiding it sets every
			// pause element's alpha to 0.
			if(isPaused) 
			{
				pauseDlg.Color.A = 1;
				resumeBut.SetAlpha(1);
				quitBut.SetAlpha(1);
				sfxBut.SetAlpha(1);
				musicBut.SetAlpha(1);
                musicDis.Color.A = RalveBex.Framework.SoundManager.isMusicEnabled ? 0f : 1f;
                sfxDis.Color.A = RalveBex.Framework.SoundManager.isSfxEnabled ? 0f : 1f;

                // Drag Speed display logic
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
				pauseDlg.Color.A = 0;
				musicDis.Color.A = 0f;
				sfxDis.Color.A = 0f;
				dragSpeedHighBut.SetAlpha(0f);
				dragSpeedLowBut.SetAlpha(0f);
				resumeBut.SetAlpha (0);
				quitBut.SetAlpha (0);
				sfxBut.SetAlpha (0);
				musicBut.SetAlpha (0);
			}
		}

		/// <summary>
		/// Drops monster into room they are being dragged towards
		/// </summary>
		void DropMonster()
		{
			// draggedMonster must be set on entry. The monster drops into the first room whose
			// bounds contain its position, or Drop(null) is called when none does, and
			// draggedMonster is cleared either way.
			bool targetValid = false;
			Vector2 targetPos = draggedMonster.Position;

			// A drop point at or below the basement height is raised just above it, so a monster
			// released low can still land in a ground-floor room.
			if (targetPos.Y <= Hotel.BasementHeight)
				targetPos.Y = Hotel.BasementHeight + 1;
			
			foreach(UiRoom r in rooms)
			{
				if (r.Bounds.Contains(targetPos))
				{
					
					targetValid = true;
					draggedMonster.Drop(r);
					break;
				}
			}

			if (!targetValid)
			{
				draggedMonster.Drop(null);
			}
			draggedMonster = null;
		}
		#endregion

		#region Scrolling
		/// <summary>
		/// Default-speed overloads used by edge scrolling during a monster drag; each overload
		/// clamps the camera through ValidateScroll.
		/// </summary>
		void ScrollLeft(float dt)
		{
			ScrollLeft (dt, CameraPanSpeed);
		}

		void ScrollRight(float dt)
		{
			ScrollRight (dt, CameraPanSpeed);
		}

		void ScrollLeft(float dt, float speed)
		{
			Camera2D.Center = new Vector2(Camera2D.Center.X - speed * dt, Camera2D.Center.Y);
			ValidateScroll();
		}

		void ScrollRight(float dt, float speed)
		{
			Camera2D.Center = new Vector2(Camera2D.Center.X + speed * dt, Camera2D.Center.Y);
			ValidateScroll();
		}

		/// <summary>
		/// Clamps the camera centre so the view stays between maxLeftX and maxRightX; with a 960 px
		/// screen the centre stays between maxLeftX + 480 and maxRightX - 480. The UI layer is
		/// moved with the camera so the HUD stays fixed on screen.
		/// </summary>
		void ValidateScroll()
		{
			if (Camera2D.Center.X < Globals.GetInstance().GetHalfScreenWidth()+maxLeftX)
			{
				Camera2D.Center = new Vector2(Globals.GetInstance().GetHalfScreenWidth()+maxLeftX, Camera2D.Center.Y);
			}
			if (Camera2D.Center.X > maxRightX-Globals.GetInstance().GetHalfScreenWidth())
			{
				Camera2D.Center = new Vector2(maxRightX-Globals.GetInstance().GetHalfScreenWidth(), Camera2D.Center.Y);
			}
			uiNd.Position = new Vector2(Camera2D.Center.X - Globals.GetInstance().GetHalfScreenWidth(), 0);
		}
		#endregion

		#region Orthonormal Basis Helper Functions
		/// <summary>
		/// Converts a screen position to world space by adding the view's left edge to X; Y is
		/// returned unchanged.
		/// </summary>
		Vector2 ToWorldVector(Vector2 screenV)
		{
			return new Vector2 (Camera2D.Center.X - Globals.GetInstance ().GetHalfScreenWidth () + screenV.X, screenV.Y);
		}

		float ToWorldX(float screenX)
		{
			return Camera2D.Center.X - Globals.GetInstance ().GetHalfScreenWidth () + screenX;
		}
		#endregion

        /// <summary>
        /// Both methods return false for this state.
        /// </summary>
        public bool BlocksDraw()
        {
            return false;
        }

        public bool BlocksUpdate()
        {
            return false;
        }
	}
}
