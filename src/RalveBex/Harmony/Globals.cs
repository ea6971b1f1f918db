/*
 * Holds game-wide state in one lazily created instance: the graphics context, the active game
 * state, the running flag and per-monster sound-effect counts. Callers reach it through
 * GetInstance. SetActiveState and EndGame move the game between states, and once EndGame clears
 * the running flag nothing in this class sets it again. DefineGameplayLoadGroup registers every
 * texture, music track, sound and font map of the gameplay group with the resource manager under
 * one tag. In the same pass it fills in the sound counts that GetDropSFXTotal and
 * GetPickupSFXTotal report, so those lookups return 0 until it has run.
 */
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using System;
using System.Collections.Generic;
using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
	/// <summary>
    /// Globals, singleton class that is accessible from anywhere.
    /// </summary>
    public class Globals
    {
		/// <summary>
		/// Singleton instance holder.
		/// </summary>
		private static Globals singleton = null;

		/// <summary>
		/// Primary graphics interface for the game.
		/// </summary>
		private GraphicsContext canvas;

		/// <summary>
		/// Single currently active state of the game.  (Gameplay/Menu/Whatever.)
		/// </summary>
		private GameState activeState;

        /// <summary>
        /// Running status of the game.
        /// </summary>
        private bool running;

		//--------------------------------------------
		// SFX Totals per Monster
		private int cowboyPickupSFX;
		/// <summary>
		/// These twelve counters start at the int default of 0 and are only assigned inside
		/// DefineGameplayLoadGroup. Each one must match how many keys of that kind are registered
		/// there for that monster.
		/// </summary>
		private int cowboyDropSFX;
		private int fishosaurusPickupSFX;
		private int fishosaurusDropSFX;
		private int shoblinPickupSFX;
		private int shoblinDropSFX;
		private int succubusPickupSFX;
		private int succubusDropSFX;
		private int vampirePickupSFX;
		private int vampireDropSFX;
		private int werebeaverPickupSFX;
		private int werebeaverDropSFX;
		//
		//--------------------------------------------

		private Dictionary<uint, string> gameplayItems;
		/// <summary>
		/// Guards DefineGameplayLoadGroup so the gameplay assets are handed to the resource manager
		/// once per instance. Because there is only one instance, that means once per run.
		/// </summary>
		private bool gameplayItemsDefined;

        /// <summary>
        /// Retrieve the reference to the singleton instance of this class.
        /// </summary>
        /// <returns></returns>
        public static Globals GetInstance()
        {
            // The instance is built on the first call only, and every later call returns the same
            // object. The constructor, and the GraphicsContext it creates, therefore run once, at
            // the moment of that first call.
            if (singleton == null)
            {
                singleton = new Globals();
            }

            return singleton;
        }

        /// <summary>
        /// Hidden constructor.
        /// </summary>
        private Globals()
        {
			// GetActiveState returns null until SetActiveState is handed a non-null state.
			activeState = null;
			// Starts false so that the first DefineGameplayLoadGroup call performs the
			// registration instead of returning early.
			gameplayItemsDefined = false;

            // Initialize the internal instance of the graphics interface.
            canvas = new GraphicsContext();

			gameplayItems = new Dictionary<uint,string>();

			gameplayItems.Add(0, "This.Will.Fail");

            // Initially, the game should be running when the application has started executing.
            running = true;
        }

        /// <summary>
        /// Retrieve the instance of internal graphics context.
        /// </summary>
        /// <returns>Internal graphics context.</returns>
        public GraphicsContext GetCanvas()
        {
            // The same context object comes back on every call, so all callers draw through one
            // shared context.
            return canvas;
        }

        /// <summary>
        /// Retrieve the width of the onscreen display.
        /// </summary>
        /// <returns>Width (in pixels).</returns>
        public float GetScreenWidth()
        {
            // This class keeps no copy of the screen size. All four size getters read Common on
            // every call, so they report whatever Common holds at that moment.
            return Common.Width;
        }

        /// <summary>
        /// Retrieve half of the width of the onscreen display.
        /// </summary>
        /// <returns>Width (in pixels).</returns>
        public float GetHalfScreenWidth()
        {
            // Read from Common directly rather than computed here as half of GetScreenWidth.
            return Common.HalfWidth;
        }

        /// <summary>
        /// Retrieve the height of the onscreen display.
        /// </summary>
        /// <returns>Height (in pixels).</returns>
        public float GetScreenHeight()
        {
            // Like the width getters, this is a pass-through to Common with no caching.
            return Common.Height;
        }

        /// <summary>
        /// Retrieve half of the height of the onscreen display.
        /// </summary>
        /// <returns>Height (in pixels).</returns>
        public float GetHalfScreenHeight()
        {
            return Common.HalfHeight;
        }

        /// <summary>
        /// Retrieve the currently active game state.
        /// </summary>
        /// <returns>Currently active game state.</returns>
        public GameState GetActiveState()
        {
            // This can be null before the first non-null SetActiveState and again after EndGame,
            // so callers have to check for null.
            return activeState;
        }

		/// <summary>
		/// Returns how many drop sound keys DefineGameplayLoadGroup registered for the named
		/// monster. For example, "vampire" gives 2, matching Sound.Monster.Vampire.Drop1 and Drop2.
		/// Keys for a monster are numbered from 1 up to this total.
		/// </summary>
		public int GetDropSFXTotal(string monsterName)
		{
			// 0 is the result for an unknown name. It is also the result for a known name before
			// DefineGameplayLoadGroup has run, since the fields are still at their default.
			int retVal = 0;

			// Matching is exact and case-sensitive: "cowboy" matches but "Cowboy" falls through to
			// the error branch. A null name equals none of the literals and ends there too,
			// printing an empty name in the message.
			if (monsterName == "cowboy")
			{
				retVal = this.cowboyDropSFX;
			}
			else if (monsterName == "fishosaurus")
			{
				retVal = this.fishosaurusDropSFX;
			}
			else if (monsterName == "shoblin")
			{
				retVal = this.shoblinDropSFX;
			}
			else if (monsterName == "succubus")
			{
				retVal = this.succubusDropSFX;
			}
			else if (monsterName == "vampire")
			{
				retVal = this.vampireDropSFX;
			}
			else if (monsterName == "werebeaver")
			{
				retVal = this.werebeaverDropSFX;
			}
			else
			{
				// An unknown name is only logged and no exception is raised. The caller receives 0
				// and cannot tell it apart from a monster with no drop sounds.
				Console.WriteLine("ERROR: Unknown monster '" + monsterName + "' passed to GetDropSFXTotal()");
			}

			return retVal;
		}

		/// <summary>
		/// Same lookup as GetDropSFXTotal but for pickup keys. For example, "succubus" gives 6,
		/// matching Sound.Monster.Succubus.Pickup1 through Pickup6.
		/// </summary>
		public int GetPickupSFXTotal(string monsterName)
		{
			int retVal = 0;

			// The names and their order mirror GetDropSFXTotal. Adding a monster means adding a
			// branch to both chains and both counter fields, or one of the lookups will log an
			// error and return 0.
			if (monsterName == "cowboy")
			{
				retVal = this.cowboyPickupSFX;
			}
			else if (monsterName == "fishosaurus")
			{
				retVal = this.fishosaurusPickupSFX;
			}
			else if (monsterName == "shoblin")
			{
				retVal = this.shoblinPickupSFX;
			}
			else if (monsterName == "succubus")
			{
				retVal = this.succubusPickupSFX;
			}
			else if (monsterName == "vampire")
			{
				retVal = this.vampirePickupSFX;
			}
			else if (monsterName == "werebeaver")
			{
				retVal = this.werebeaverPickupSFX;
			}
			else
			{
				// Unknown names are logged and answered with 0, with no exception, exactly as in
				// the drop lookup.
				Console.WriteLine("ERROR: Unknown monster '" + monsterName + "' passed to GetPickupSFXTotal()");
			}

			return retVal;			
		}

        /// <summary>
        /// Determine if the game is still running.
        /// </summary>
        /// <returns>True if the game is running, false otherwise.</returns>
        public bool IsRunning()
        {
            // This becomes false only through EndGame, called directly or by SetActiveState(null).
            // No method here turns it back to true.
            return running;
        }

        /// <summary>
        /// Switch to the next state for the game
        /// to operate within.
        /// </summary>
        /// <param name="state">New state for the game.</param>
        public void SetActiveState(GameState state)
        {
            // A null state is treated as a request to stop. It is never stored through this
            // branch; the game is ended instead, which clears the state and the running flag
            // together.
            if (state == null)
            {
                EndGame();
            }
            else
            {
                // The previous state is replaced without any call made on it here. Anything it
                // must do on leaving has to happen before this call.
                activeState = state;
            }
        }

        /// <summary>
        /// Clear the active state and stop the game from running.
        /// </summary>
        public void EndGame()
        {
			// The state is cleared together with the running flag, so after EndGame,
			// GetActiveState returns null and IsRunning returns false.
			activeState = null;

            running = false;
        }


		/// <summary>
		/// Registers every gameplay asset with the resource manager under the "gameplay" tag and
		/// sets the twelve per-monster sound counts. It is meant to be called once. Later calls log
		/// a warning and change nothing, so the counts keep their first values.
		/// </summary>
		public void DefineGameplayLoadGroup()
		{
			// The flag is set only at the very end. If a registration call throws partway through,
			// the flag stays false, and a later call starts over from the first entry, adding
			// again those that had already gone in.
			if (gameplayItemsDefined)
			{
				// Only load things one time... no sense in having a bunch of extra junk in memory.
				Console.WriteLine("WARNING: Attempted to define 'gameplay' loading group to resource manager more than once.");
				return;
			}

			#region Assets
			// Every asset below goes into this one tag. The third argument of each call is the key
			// other code looks the asset up by. Keys do not have to mirror file names, and several
			// here do not.
			String tag = "gameplay";

			#region Textures
			// environment
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/ground", "Outside.Ground");
			// Outside scenery: ground, sky, portal, and two hotel sign frames. The sign frames are
			// kept apart by the On and Off key suffixes.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/sky", "Outside.Sky");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Portal", "Outside.Portal");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/hotelsign1", "Outside.Sign.On");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/hotelsign2", "Outside.Sign.Off");

			// hotel
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/basementbricks", "Floors.Base.Ment");
			// Wall bases come as Small and Large plus one per room type or colour. The colour set
			// (Red, Blue, Green, Purple, Yellow) is the same one the beds and lamps use below.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/RoomBase", "Walls.Base.Small");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/RoomBaseLarge", "Walls.Base.Large");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallReception", "Walls.Base.Reception");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallBar", "Walls.Base.Bar");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallDiner", "Walls.Base.Diner");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallRed", "Walls.Base.Red");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallBlue", "Walls.Base.Blue");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallGreen", "Walls.Base.Green");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallPurple", "Walls.Base.Purple");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallYellow", "Walls.Base.Yellow");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallDisco", "Walls.Base.Disco");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wallToilet", "Walls.Base.Toilet");
			// Floor keys: the wood floors use Single and Double, and the room types reuse the
			// names from the wall set (Reception, Toilet, Diner, Bar).
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/floordivider", "Floors.Board");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/floor_wood_single", "Floors.Single");
            ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/floor_wood_double", "Floors.Double");
            ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/floorReception", "Floors.Reception");
            ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/floorToilet", "Floors.Toilet");
            ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/floorDiner", "Floors.Diner");
            ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/floorBar", "Floors.Bar");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wall_brick", "Walls.Inner");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wall_exterior", "Walls.Outer.1");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/wall_exterior2", "Walls.Outer.2");
            // The shadow overlays use the same Single and Double suffixes as the wood floor keys.
            ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/ShadowOverlaySingle", "Shadows.Single");
            ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/ShadowOverlayDouble", "Shadows.Double");

			// furniture
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bed", "Objects.Bed.Red");
			// Each of the five colours gets a Bed, BedSide and BedDouble key. The red single bed
			// loads a file named just "bed", yet its key still ends in Red.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedsideRed", "Objects.BedSide.Red");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedDoubleRed", "Objects.BedDouble.Red");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedBlue", "Objects.Bed.Blue");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedsideBlue", "Objects.BedSide.Blue");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedDoubleBlue", "Objects.BedDouble.Blue");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedYellow", "Objects.Bed.Yellow");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedsideYellow", "Objects.BedSide.Yellow");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedDoubleYellow", "Objects.BedDouble.Yellow");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedGreen", "Objects.Bed.Green");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedsideGreen", "Objects.BedSide.Green");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedDoubleGreen", "Objects.BedDouble.Green");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedPurple", "Objects.Bed.Purple");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedsidePurple", "Objects.BedSide.Purple");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bedDoublePurple", "Objects.BedDouble.Purple");
			// The grey lamp's key has no colour suffix, while the five coloured lamps use the same
			// colour words as the beds.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/lampGrey", "Objects.Lamp");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/lampBlue", "Objects.Lamp.Blue");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/lampYellow", "Objects.Lamp.Yellow");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/lampGreen", "Objects.Lamp.Green");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/lampPurple", "Objects.Lamp.Purple");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/lampRed", "Objects.Lamp.Red");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/tv2", "Objects.TV");
			// Shared furniture and room fittings. The key for the file "tv2" is plain Objects.TV,
			// and the disco has three parts keyed under Objects.Disco.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/drawers", "Objects.Drawers");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/chair", "Objects.Chair");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/window", "Objects.Window");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/plant", "Objects.Plant");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/reception", "Objects.Reception");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/bar", "Objects.Bar");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/restaurant", "Objects.Restaurant");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/disco", "Objects.Disco");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/discoball", "Objects.Disco.Ball");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/discofloor", "Objects.Disco.Floor");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Rooms/Objects/toilet", "Objects.Toilet");

			// monsters
			// Fishosaurus
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/FishosaurusHappy", "Monsters.Fishosaurus.Happy");
			// Each monster has three mood textures keyed Happy, Unhappy and Angry under
			// Monsters.<Name>. The names are the capitalised forms of the strings the SFX lookups
			// accept.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/FishosaurusUnhappy", "Monsters.Fishosaurus.Unhappy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/FishosaurusAngry", "Monsters.Fishosaurus.Angry");

			// Vampire
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/EmoVampireHappy", "Monsters.Vampire.Happy");
			// The files carry an EmoVampire prefix, but the keys use Vampire to match the other
			// monster key names.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/EmoVampireUnhappy", "Monsters.Vampire.Unhappy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/EmoVampireAngry", "Monsters.Vampire.Angry");

			// Succubus
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/SuccubusHappy", "Monsters.Succubus.Happy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/SuccubusUnhappy", "Monsters.Succubus.Unhappy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/SuccubusAngry", "Monsters.Succubus.Angry");

			// Werebeaver
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/WerebeaverHappy", "Monsters.Werebeaver.Happy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/WerebeaverUnhappy", "Monsters.Werebeaver.Unhappy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/WerebeaverAngry", "Monsters.Werebeaver.Angry");

			// Shoblin
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/ShoblinHappy", "Monsters.Shoblin.Happy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/ShoblinUnhappy", "Monsters.Shoblin.Unhappy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/ShoblinAngry", "Monsters.Shoblin.Angry");

			// Cowboy
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/CowboyHappy", "Monsters.Cowboy.Happy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/CowboyUnhappy", "Monsters.Cowboy.Unhappy");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Monsters/CowboyAngry", "Monsters.Cowboy.Angry");

			// UI / Fonts
			// Menu
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonPlay", "UI.Menu.Play");
			// Main menu button textures, keyed under UI.Menu.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonHowToPlay", "UI.Menu.HowTo");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonLeaderboard", "UI.Menu.Leaderboard");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonContinue", "UI.Menu.Continue");

			// Pause
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/GamePausedBG", "UI.Pause.Dialog");
			// Pause dialog buttons. The two drag-speed images at the end of this block are
			// separate High and Low keys, not one toggling texture.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonQuit", "UI.Pause.Button.Quit");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonResume", "UI.Pause.Button.Resume");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonSFX", "UI.Pause.Button.Sfx");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonMusic", "UI.Pause.Button.Music");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/DragSpeedHigh", "UI.Pause.Button.Drag.High");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/DragSpeedLow", "UI.Pause.Button.Drag.Low");

			// Loading / Overlay
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/LoadingScreenBG", "UI.Loading.Background");
			// Full-screen backgrounds for the menu and game-over screens. The loading background
			// above uses a different key branch, UI.Loading.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/menuBack", "UI.Menu.Background");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/gameoverBack", "UI.GameOver.Background");

			// Hotel Selector
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/HotelSelectBG", "UI.Hotel.Background");
			// Only the Medium and Large hotel buttons have a Locked variant; the Small button has
			// a single texture.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonSmall", "UI.Hotel.Button.Small");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonMediumUnlocked", "UI.Hotel.Button.Medium");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonLargeUnlocked", "UI.Hotel.Button.Large");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonMediumLocked", "UI.Hotel.Button.Medium.Locked");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonLargeLocked", "UI.Hotel.Button.Large.Locked");

			// Leaderboard
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/LeaderboardBG", "UI.Leaderboard.Background");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonBack", "UI.Leaderboard.Button.Back");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonOnline", "UI.Leaderboard.Button.Online");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonLocal", "UI.Leaderboard.Button.Local");
			// The "Yellow" files are registered under keys ending in .Sel, paired with the plain
			// keys above and below them, e.g. UI.Leaderboard.Button.Online and
			// UI.Leaderboard.Button.Online.Sel.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonOnlineYellow", "UI.Leaderboard.Button.Online.Sel");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonLocalYellow", "UI.Leaderboard.Button.Local.Sel");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonSmallLB", "UI.Leaderboard.Button.Small");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonMediumLB", "UI.Leaderboard.Button.Medium");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonLargeLB", "UI.Leaderboard.Button.Large");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonSmallYellow", "UI.Leaderboard.Button.Small.Sel");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonMediumYellow", "UI.Leaderboard.Button.Medium.Sel");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ButtonLargeYellow", "UI.Leaderboard.Button.Large.Sel");

			// HUD
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/HarmonyBarBottom", "UI.HarmonyBar.Back");
			// The harmony bar is three layered textures keyed Back, Bar and Frame.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/HarmonyBarMid", "UI.HarmonyBar.Bar");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/HarmonyBarTopHeart", "UI.HarmonyBar.Frame");

			// Wants speech-bubble art: the bubble, a tileset image and a negate mark.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/WantsBubble", "UI.Wants.Dialog");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/WantsTileset", "UI.Wants.Tileset");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/WantsNegate", "UI.Wants.Negate");
	
			// Loading-screen overlays: one for while loading and one keyed Ready for the
			// tap-to-start prompt.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/Loading", "UI.Loading.Load");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/TapToStart", "UI.Loading.Ready");
			
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/TutorialOverlays", "UI.Tutorial.Speech");

			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/Alerts", "UI.Alerts.Tileset");

			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/InfoButton", "UI.Buttons.Info");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/PauseButton", "UI.Buttons.Pause");

			// Score HUD pieces, all keyed under UI.Score.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/ScoreHUD", "UI.Score.HUD");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/Coin", "UI.Score.Coin");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/SackOfCoins", "UI.Score.CoinBag");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/Stopwatch", "UI.Score.Stopwatch");
			
			// XP bar as two textures: the meter and the frame over it.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/XPBarMeter", "UI.XP.Bar");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/XPBarOverlay", "UI.XP.Frame");

			// Prompts
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/DisableSm", "UI.Disable.Small");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/UI/Disable", "UI.Disable");

			// Unlocks
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockCowboy", "UI.Unlocks.Cowboy");
			// Unlock banners, one key per unlockable under UI.Unlocks. Cowboy, Shoblin, Succubus
			// and Werebeaver have banners, while Fishosaurus and Vampire do not.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockShoblin", "UI.Unlocks.Shoblin");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockSuccubus", "UI.Unlocks.Succubus");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockWerebeaver", "UI.Unlocks.Werebeaver");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockMedium", "UI.Unlocks.Medium");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockLarge", "UI.Unlocks.Large");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockDisco", "UI.Unlocks.Disco");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockToilet", "UI.Unlocks.Toilet");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockBar", "UI.Unlocks.Bar");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockRestaurant", "UI.Unlocks.Restaurant");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/Unlocks/unlockTrophy", "UI.Unlocks.Trophy");

			// Small plain textures, plus the credits background, registered at the top level of
			// the key namespace.
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/dotRed", "Dot.Red");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/dotBlk", "Dot.Blk");
			ResourceManager.GetInstance().AddTexture(tag, "Resources/Art/creditsBack", "UI.Back.Credits");

			#endregion

			#region Sound
			// Two tracks are registered through AddMusic rather than AddSound. Their keys separate
			// in-game music from menu music, whatever the file names say.
			ResourceManager.GetInstance().AddMusic(tag, "Resources/Sound/InGame", "Music.InGame");
			ResourceManager.GetInstance().AddMusic(tag, "Resources/Sound/WithoutVocals", "Music.Menus");

			// fx
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/AngryCrowd", "Sound.Crowd");
			// General sound effects. The key names differ from the file names, for example
			// CoinTotalComplete is keyed Sound.Till.
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/CoinsFalling", "Sound.Coins");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/CoinTotalComplete", "Sound.Till");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/HotelLightFlicker", "Sound.Flicker");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/NewMonsterBell", "Sound.Bell");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/TimerCount", "Sound.Counter");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/tap1", "Sound.Tap");

			// monsters
			// Cowboy Sounds ((Drop: 4, Pickup: 5))
			cowboyDropSFX = 4;
			// The totals are typed by hand and must equal the Drop and Pickup keys registered just
			// below. For the cowboy, Drop1 to Drop4 and Pickup1 to Pickup5 give 4 and 5. Adding or
			// removing a key without changing its total makes the lookups report the wrong range.
			cowboyPickupSFX = 5;

			// File numbers and key numbers do not line up: Cowboy2 becomes Pickup1 and Cowboy3
			// becomes Drop2. Each type is numbered 1, 2, 3 in the order its keys appear, whatever
			// the file number.
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy1", "Sound.Monster.Cowboy.Drop1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy2", "Sound.Monster.Cowboy.Pickup1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy3", "Sound.Monster.Cowboy.Drop2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy4", "Sound.Monster.Cowboy.Drop3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy5", "Sound.Monster.Cowboy.Drop4");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy6", "Sound.Monster.Cowboy.Pickup2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy7", "Sound.Monster.Cowboy.Pickup3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy8", "Sound.Monster.Cowboy.Pickup4");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Cowboy9", "Sound.Monster.Cowboy.Pickup5");

			// Fishosaurus Sounds ((Drop: 4, Pickup: 4))
			fishosaurusDropSFX = 4;
			// Fishosaurus: Pickup1 to Pickup4 and Drop1 to Drop4 below, so both totals are 4.
			fishosaurusPickupSFX = 4;

			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus1", "Sound.Monster.Fishosaurus.Pickup1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus2", "Sound.Monster.Fishosaurus.Pickup2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus3", "Sound.Monster.Fishosaurus.Drop1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus4", "Sound.Monster.Fishosaurus.Pickup3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus5", "Sound.Monster.Fishosaurus.Pickup4");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus6", "Sound.Monster.Fishosaurus.Drop2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus7", "Sound.Monster.Fishosaurus.Drop3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Fishosaurus8", "Sound.Monster.Fishosaurus.Drop4");

			// Shoblin Sounds ((Drop: 4, Pickup: 3))
			shoblinDropSFX = 4;
			// Shoblin: Drop1 to Drop4 and Pickup1 to Pickup3 below, giving 4 and 3.
			shoblinPickupSFX = 3;

			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Shoblin1", "Sound.Monster.Shoblin.Pickup1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Shoblin2", "Sound.Monster.Shoblin.Drop1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Shoblin3", "Sound.Monster.Shoblin.Pickup2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Shoblin4", "Sound.Monster.Shoblin.Drop2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Shoblin5", "Sound.Monster.Shoblin.Drop3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Shoblin6", "Sound.Monster.Shoblin.Drop4");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Shoblin7", "Sound.Monster.Shoblin.Pickup3");

			// Succubus Sounds ((Drop: 4, Pickup: 6))
			succubusDropSFX = 4;
			// Succubus: ten files feed Drop1 to Drop4 and Pickup1 to Pickup6, giving 4 and 6.
			succubusPickupSFX = 6;

			// The first four files supply Drop1, Drop2, Pickup1 and Pickup2.
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Succubus1", "Sound.Monster.Succubus.Drop1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Succubus2", "Sound.Monster.Succubus.Drop2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Succubus3", "Sound.Monster.Succubus.Pickup1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Succubus4", "Sound.Monster.Succubus.Pickup2");
			// The SuccubusV2 files carry on the numbering from the first four files rather than
			// restarting it. V2-1 through V2-4 become Pickup3 to Pickup6, and V2-5 and V2-6 become
			// Drop3 and Drop4.
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/SuccubusV2-1", "Sound.Monster.Succubus.Pickup3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/SuccubusV2-2", "Sound.Monster.Succubus.Pickup4");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/SuccubusV2-3", "Sound.Monster.Succubus.Pickup5");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/SuccubusV2-4", "Sound.Monster.Succubus.Pickup6");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/SuccubusV2-5", "Sound.Monster.Succubus.Drop3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/SuccubusV2-6", "Sound.Monster.Succubus.Drop4");

			// Vampire Sounds ((Drop: 2, Pickup: 4))
			vampireDropSFX = 2;
			// Vampire: Drop1 and Drop2 plus Pickup1 to Pickup4 below, giving 2 and 4.
			vampirePickupSFX = 4;

			// Drops come from Vampire1 and Vampire4; the other four files are the pickups.
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Vampire1", "Sound.Monster.Vampire.Drop1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Vampire2", "Sound.Monster.Vampire.Pickup1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Vampire3", "Sound.Monster.Vampire.Pickup2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Vampire4", "Sound.Monster.Vampire.Drop2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Vampire5", "Sound.Monster.Vampire.Pickup3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Vampire6", "Sound.Monster.Vampire.Pickup4");

			// Werebeaver Sounds ((Drop: 3, Pickup: 3))
			werebeaverDropSFX = 3;
			// Werebeaver: three keys of each type below, so both totals are 3.
			werebeaverPickupSFX = 3;

			// Pickups come from files 1, 4 and 5 and drops from 2, 3 and 6, each numbered in the
			// order they appear.
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Werebeaver1", "Sound.Monster.Werebeaver.Pickup1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Werebeaver2", "Sound.Monster.Werebeaver.Drop1");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Werebeaver3", "Sound.Monster.Werebeaver.Drop2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Werebeaver4", "Sound.Monster.Werebeaver.Pickup2");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Werebeaver5", "Sound.Monster.Werebeaver.Pickup3");
			ResourceManager.GetInstance().AddSound(tag, "Resources/Sound/Werebeaver6", "Sound.Monster.Werebeaver.Drop3");
			#endregion

			#region Fonts
			// The font maps are registered without the tag argument that every asset call above
			// passes. Two default maps, one menu map and one score map are set up, each with its
			// own numeric argument.
			ResourceManager.GetInstance().AddDefaultFontMap(22);
			ResourceManager.GetInstance().AddDefaultFontMap(32);
			ResourceManager.GetInstance().AddMenuFontMap(60);
			ResourceManager.GetInstance().AddScoreFontMap(32);
			#endregion
			#endregion

			// This is set last, after every registration call has returned, so a second call is
			// refused only once a full pass has succeeded.
			gameplayItemsDefined = true;
		}
    }
}
