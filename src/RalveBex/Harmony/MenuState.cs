/*
 * Runs the title menu: it lays out a background, three navigation buttons, a music toggle with an
 * overlay sprite, an info button and a hidden credits panel, then starts the menu song and
 * schedules per-frame updates. Each Update turns the frame's touches into a Gesture and passes it
 * either to the back button alone while credits are showing, or to the five menu buttons
 * otherwise. The credits panel and back button are shown and hidden only through alpha, so
 * isCredits is what decides which buttons get input.
 */
namespace RalveBex.Harmony {
	
	using System.Collections.Generic;
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Environment;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.Core.Imaging;
	using Sce.PlayStation.Core.Input;
	using Sce.PlayStation.Core.Audio;
	
	using Sce.PlayStation.HighLevel.GameEngine2D;
	using Sce.PlayStation.HighLevel.GameEngine2D.Base;
	
	using RalveBex.Framework;
    using RalveBex.Framework.UI;
	
	
	// Menu state of the Game.
	public class MenuState : GameState
	{		
		// records if we're showing credits or not.
		private RalveBex.Framework.UI.Sprite creditsSp;
		private bool isCredits;
		
		private RalveBex.Framework.UI.Button musicBut;
		private RalveBex.Framework.UI.Sprite musicDis;
		private RalveBex.Framework.UI.Button infoBut;
		private RalveBex.Framework.UI.Button backButton;
		
		// Gesture detection.
		private Gesture gesture;
		
		// Buttons to use.
		private RalveBex.Framework.UI.Button playBut;
		private RalveBex.Framework.UI.Button howtoBut;
		private RalveBex.Framework.UI.Button leaderbrdBut;
		
		// Builds the menu and starts its song.
		public MenuState()
		{
			AddChild(new RalveBex.Framework.UI.Sprite("UI.Menu.Background"));
			
			playBut = new RalveBex.Framework.UI.Button(this, 330, 300, "UI.Menu.Play");
			howtoBut = new RalveBex.Framework.UI.Button(this, 330, 200, "UI.Menu.HowTo");
			leaderbrdBut = new RalveBex.Framework.UI.Button(this, 330, 100, "UI.Menu.Leaderboard");
			
			musicBut = new RalveBex.Framework.UI.Button(this, 770, 20, "UI.Pause.Button.Music");
			// Half the width difference, used for both X and Y, centres the larger overlay on the
			// button; a 100-wide overlay over an 80-wide button gives 10.
			float disOffset = (ResourceManager.GetInstance().GetTexture("UI.Disable").Width - ResourceManager.GetInstance().GetTexture("UI.Pause.Button.Music").Width) / 2f;
			musicDis = new RalveBex.Framework.UI.Sprite("UI.Disable");
			musicDis.X = musicBut.GetX() - disOffset;
			musicDis.Y = musicBut.GetY() - disOffset;
			// The overlay is opaque only while music is disabled, marking the button as off.
			musicDis.Color.A = (SoundManager.isMusicEnabled ? 0 : 1);
			AddChild(musicDis);
			infoBut = new RalveBex.Framework.UI.Button(this, 870, 25, "UI.Buttons.Info");
			
			creditsSp = new RalveBex.Framework.UI.Sprite("UI.Back.Credits");
			creditsSp.Color.A = 0f;
			AddChild(creditsSp);
			backButton = new RalveBex.Framework.UI.Button(this, 20, 20, "UI.Leaderboard.Button.Back");
			// The back button exists from the start but stays invisible until credits open.
			backButton.SetAlpha(0);
			
			gesture = new Gesture();
			
			SoundManager.PlayMusic("Music.Menus", true);
			
			ScheduleUpdate();
		}
		
		// Updates us.
		public override void Update(float dt)
		{
			// DETECT INPUT GESTURES!
		  	List<TouchData> touches = Touch.GetData(0);
		  	if(touches.Count==0)
		  	{
		    	// With no touches and the gesture already expired there is nothing new, so the
		    	// frame is skipped; otherwise the gesture is expired and still updated once.
		    	if(gesture.Expired) return;
				gesture.Expired = true;
		  	}
		  	else
		  	{
		    	if(gesture.Expired)
		    	{
		      		// The first touch after expiry starts a fresh Gesture.
		      		gesture = new Gesture();
		    	}
		  	}
		  	gesture.UpdateGesture(dt, touches);
			
			// Only the back button is updated here, so menu buttons under the credits panel cannot
			// be clicked.
			if(isCredits)
			{
				backButton.Update(ref gesture);
				if(backButton.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					isCredits = false;
					backButton.SetAlpha(0);
					creditsSp.Color.A = 0f;
				}
			}
			else
			{
				playBut.Update(ref gesture);
				howtoBut.Update(ref gesture);
				leaderbrdBut.Update(ref gesture);
				
				musicBut.Update(ref gesture);
				infoBut.Update(ref gesture);
				
				if(playBut.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					Globals.GetInstance().SetActiveState(new HotelSelectState());
				}
				if(howtoBut.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					Globals.GetInstance().SetActiveState(new TutorialState());
				}
				if(leaderbrdBut.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					Globals.GetInstance().SetActiveState(new LeaderboardState());
				}
				if(musicBut.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					SoundManager.EnableMusic(!SoundManager.isMusicEnabled);
					// The overlay alpha is refreshed from the new setting before the song is
					// requested again.
					musicDis.Color.A = (SoundManager.isMusicEnabled ? 0 : 1);
					SoundManager.PlayMusic("Music.Menus", true);
				}
				if(infoBut.IsClicked())
				{
					SoundManager.PlaySound("Sound.Tap");
					isCredits = true;
					creditsSp.Color.A = 1f;
					backButton.SetAlpha(1f);
				}
			}
			
		}
		
		public bool BlocksDraw()
		{
			return (false);
		}
		
		public bool BlocksUpdate()
		{
			return (false);
		}
	}
}
