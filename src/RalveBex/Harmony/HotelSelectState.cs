/*
 * Shows the hotel-size menu and turns touches into a choice. Each frame, touch input feeds one
 * Gesture object that all four buttons read by reference. The first clicked button found replaces
 * the active state with a gameplay state or the main menu.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
	public class HotelSelectState: GameState
	{
		private const int BUTTONS_X_START = 365;
		private const int BUTTONS_Y_START = 350;
		private const int BUTTONS_Y_OFFSET = 100;
		
		private const int BUTTONS_BACK_Y_START = 40;
		
		private Gesture gesture = new Gesture();
		
		private Button smallButton;
		private Button mediumButton;
		private Button largeButton;
		private Button backButton;
		
		public HotelSelectState()
		{
			AddChild(new Sprite("UI.Hotel.Background"));

			// Buttons stack downward from y 350 in steps of 100 (small, medium, large), with back
			// at y 40. The small hotel button is built directly, so it is never locked.
			smallButton = new Button(this, BUTTONS_X_START, BUTTONS_Y_START, "UI.Hotel.Button.Small");
			mediumButton = CreateHotelButton(HotelManager.MH_HT_MEDIUM, "UI.Hotel.Button.Medium", BUTTONS_Y_START - BUTTONS_Y_OFFSET);
			largeButton = CreateHotelButton(HotelManager.MH_HT_LARGE, "UI.Hotel.Button.Large", BUTTONS_Y_START - BUTTONS_Y_OFFSET * 2);
			backButton = new Button(this, BUTTONS_X_START, BUTTONS_BACK_Y_START, "UI.Leaderboard.Button.Back");

			ScheduleUpdate();
		}

		// A locked hotel shows its locked picture, and a tap on it does nothing.
		private Button CreateHotelButton(string key, string texture, float y)
		{
			// Unlock status is read only when the button is built, so a hotel unlocked while this
			// screen is open stays locked until the state is rebuilt.
			bool unlocked = SaveManager.IsHotelUnlocked(key);
			Button button = new Button(this, BUTTONS_X_START, y, unlocked ? texture : texture + ".Locked");
			button.Enabled = unlocked;
			return button;
		}

		public override void Update(float dt)
		{
			List<TouchData> data = Touch.GetData(0);

			// On the first frame with no touch, the gesture is marked expired but still processed,
			// so the buttons can see the release. Later empty frames return early and update
			// nothing.
			if (data.Count == 0)
			{
				if (this.gesture.Expired)
					return;

				this.gesture.Expired = true;
			} else {
				// A touch after an expired gesture starts a fresh one, so each press is tracked on
				// its own.
				if (this.gesture.Expired) {
					this.gesture = new Gesture ();
				}
			}

			gesture.UpdateGesture(dt, data);

			smallButton.Update(ref gesture);
			mediumButton.Update(ref gesture);
			largeButton.Update(ref gesture);
			backButton.Update(ref gesture);

			// The else-if chain allows at most one state change per frame, checked in the order
			// small, medium, large, back.
			if(smallButton.IsClicked())
			{
				Globals.GetInstance().SetActiveState(new GameplayState("small", 2, 4, 1, 2, false));
				SoundManager.PlaySound("Sound.Tap");
			}
			else if(mediumButton.IsClicked())
			{
				Globals.GetInstance().SetActiveState(new GameplayState("medium", 2, 6, 2, 3, false));
				SoundManager.PlaySound("Sound.Tap");
			}
			else if(largeButton.IsClicked())
			{
				Globals.GetInstance().SetActiveState(new GameplayState("large", 2, 8, 3, 4, false));
				SoundManager.PlaySound("Sound.Tap");
			}
			else if(backButton.IsClicked())
			{
				Globals.GetInstance().SetActiveState(new MenuState());
				SoundManager.PlaySound("Sound.Tap");
			}
		}
		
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
