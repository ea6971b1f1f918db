/*
 * Shows a ten-row table of locally stored scores for one of three hotel sizes, chosen with three
 * buttons, plus a back button that returns to the menu. The constructor builds the sprites, labels
 * and buttons, then fills the rows from StatsManager under curKey. Each Update runs two alpha
 * fades. The status fade swaps the table for a "Please wait..." label and an animated sprite while
 * showStatus is set. The table fade fades the rows out after a hotel button is clicked, refills
 * them through UpdateScores while they are invisible, then fades them back in. Touch input then
 * drives one Gesture shared by all four buttons.
 */
using System.Collections.Generic;
using RalveBex.Framework;
using RalveBex.Framework.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace RalveBex.Harmony
{
public class LeaderboardState : GameState
{
	private const int			NAME_X_START		= 280;
	private const int			NAME_Y_START		= 420;
	private const int			AWAIT_X_START		= 340;
	private const int			AWAIT_Y_START		= 300;
	
	private const int			NETSTATUS_Y_START	= 160;
	
	/// <summary>
	/// Hotel buttons stack downward from 350 in steps of 55: small at 350, medium at 295, large at
	/// 240.
	/// </summary>
	private const int			HOTELS_Y_START		= 350;
	private const int			HOTELS_Y_OFFSET		= 55;	
	
	private const int			BUTTONS_X_START		= 20;
	private const int			BUTTONS_Y_START		= 20;
	private const int			BUTTONS_Y_OFFSET	= 100;
	
	private const int			LABELS_X_START		= 150;
	private const int			USERS_X_START		= 250;
	private const int			SCORES_X_START		= 600;
	/// <summary>
	/// Row i sits at y = 350 - 35 * i, so the top row is at 350 and the tenth at 35.
	/// </summary>
	private const int			LABELS_Y_START		= 350;
	private const int			LABELS_Y_OFFSET		= 35;
	
	/// <summary>
	/// The table fades out and back in over this time each way.
	/// </summary>
	private const float 		FADE_TIME			= 0.2f;
	private const float 		CHANGE_TIME			= 0.1f;
	
	private const float 		START_TIME_MOD 		= 0.1f;
	
	/// <summary>
	/// The status overlay fades in over 0.5 and out over 0.3, and both fades share showStatusTimer.
	/// </summary>
	private const float 		STATUS_FADE_IN		= 0.5f;
	private const float 		STATUS_FADE_OUT		= 0.3f;
	
#region Private Member Vars

	// Input
	private Gesture	gesture;
	
	// UI
	private Button	backButton;
	
	// Settings        
	private string		curKey;
	/// <summary>
	/// The selected hotel's button is disabled so it can't be clicked again, and its Sel sprite is
	/// made opaque over it.
	/// </summary>
	private Button		smallButton;
	private Button		mediumButton;
	private Button		largeButton;
	
	private Sprite		smallSel;
	private Sprite		mediumSel;
	private Sprite		largeSel;
	
	
	/// <summary>
	/// Parallel arrays, indexed by table row from 0 to 9.
	/// </summary>
	private Label[]	labelNums;
	private Label[]	labelUsers;
	private Label[]	labelScores;

#endregion

	/// <summary>
	/// fadeTimer runs between 0 and FADE_TIME; with fadeIn true it ramps the row alpha up, and with
	/// fadeIn false it ramps down and then swaps in the new data.
	/// </summary>
	private bool		fadeIn;
	private float		fadeTimer;
	
	private bool		connected;
	
	private bool		showStatus;
	/// <summary>
	/// When set during a fade-out, the rest of the fade-out is skipped and the rows are refilled at
	/// once.
	/// </summary>
	private bool		noFadeOut;
	private float		showStatusTimer;
	
	private Label		labelAwait;
	private AnimSprite 	happySp;

	public LeaderboardState()
	{
		AddChild(new Sprite("UI.Leaderboard.Background"));
		backButton = new Button(this, BUTTONS_X_START, BUTTONS_Y_START, "UI.Leaderboard.Button.Back");
		
		smallButton = new Button(this, BUTTONS_X_START, HOTELS_Y_START, "UI.Leaderboard.Button.Small");
		mediumButton = new Button(this, BUTTONS_X_START, HOTELS_Y_START - HOTELS_Y_OFFSET, "UI.Leaderboard.Button.Medium");
		largeButton = new Button(this, BUTTONS_X_START, HOTELS_Y_START - HOTELS_Y_OFFSET * 2, "UI.Leaderboard.Button.Large");
		smallSel = AddSel("UI.Leaderboard.Button.Small.Sel", smallButton);
		mediumSel = AddSel("UI.Leaderboard.Button.Medium.Sel", mediumButton);
		largeSel = AddSel("UI.Leaderboard.Button.Large.Sel", largeButton);
		
		labelNums = new Label[10];
		labelUsers = new Label[10];
		labelScores = new Label[10];
		for(int i=0; i<10; ++i)
		{
			float y = LABELS_Y_START - LABELS_Y_OFFSET * i;
			// Row numbers read "1" to "10".
			labelNums[i] = AddLabel("" + (i + 1), LABELS_X_START, y, ResourceManager.GetInstance().GetDefaultFontmap(32));
			labelUsers[i] = AddLabel("-", USERS_X_START, y, ResourceManager.GetInstance().GetDefaultFontmap(22));
			labelScores[i] = AddLabel("-", SCORES_X_START, y, ResourceManager.GetInstance().GetDefaultFontmap(32));
		}
		
		labelAwait = AddLabel("Please wait...", AWAIT_X_START, AWAIT_Y_START, ResourceManager.GetInstance().GetDefaultFontmap(32));
		// The wait label and the sprite start fully transparent; only the status fade raises their
		// alpha.
		labelAwait.Color.A = 0.0f;
		happySp = new AnimSprite("Monsters.Fishosaurus.Happy", 4);
		happySp.InitAnim("all", 4, 0.2f);
		// The sprite is placed at (440, 150), below and to the right of the wait label.
		happySp.X = AWAIT_X_START + 100;
		happySp.Y = AWAIT_Y_START - 150;
		happySp.Color.A = 0.0f;
		AddChild(happySp);
		
		// The small hotel's scores are shown first.
		curKey = "small";
		smallButton.Enabled = false;
		smallSel.Color.A = 1.0f;
		UpdateScores();
		// fadeTimer starts at zero, so the first Update calls ramp the row alpha up from dt / 0.2
		// to 1.
		fadeIn = true;
		
		gesture = new Gesture();
		
		ScheduleUpdate();
	}
	
	// The selected look of a hotel's button, over it and hidden.
	private Sprite AddSel(string texture, Button button)
	{
		Sprite sel = new Sprite(texture);
		sel.X = button.GetX();
		sel.Y = button.GetY();
		sel.Color.A = 0.0f;
		AddChild(sel);
		return sel;
	}
	
	/// <summary>
	/// Refreshes all ten rows from the scores stored under curKey.
	/// </summary>
	private void UpdateScores()
	{
		for(int i=0; i<10; ++i)
		{
			UpdateScore(i);
		}
	}
	
	/// <summary>
	/// If fewer than pos + 1 scores are stored, the row shows dashes; with 3 scores, rows 0 to 2
	/// are filled and rows 3 to 9 read "-". The user label is reset to white, and its alpha is left
	/// unchanged.
	/// </summary>
	public void UpdateScore(int pos)
	{
		if(StatsManager.Instance.GetLocalScoreCount(curKey) > pos){
			labelUsers[pos].Text = StatsManager.Instance.GetLocalUserName(curKey,pos);
			labelScores[pos].Text = "" + StatsManager.Instance.GetLocalUserScore(curKey,pos);
		}
		else{
			labelUsers[pos].Text ="-";
			labelScores[pos].Text = "-"; 
		}
		
		labelUsers[pos].Color.R = 1;
		labelUsers[pos].Color.G = 1;
		labelUsers[pos].Color.B = 1;
	}
	
	
//**********GameState overrides************
	
				
	// Update
	public override void Update(float dt)
	{		
		// Update status fade
		if(showStatus)
		{	
			// Fade-in: the timer is clamped at 0.5 and the alpha is timer / 0.5. After three
			// frames of 0.1 the overlay is at 0.6 and the rows at 0.4.
			if(showStatusTimer < STATUS_FADE_IN)
			{
				showStatusTimer+=dt;
				if(showStatusTimer > STATUS_FADE_IN)
					showStatusTimer = STATUS_FADE_IN;
				
				float finalAlpha = (showStatusTimer/STATUS_FADE_IN);
				
				labelAwait.Color.A = finalAlpha;
				happySp.Color.A = finalAlpha;
				
				for(int i=0;i<10;i++)
				{
					labelUsers[i].Color.A = 1.0f - finalAlpha;
					labelScores[i].Color.A = 1.0f - finalAlpha;
					labelNums[i].Color.A = 1.0f - finalAlpha;
				}
			}
			else
			{
				labelAwait.Color.A = 1.0f;
				happySp.Color.A = 1.0f;
				
				for(int i=0;i<10;i++)
				{
					labelUsers[i].Color.A = 0.0f;
					labelScores[i].Color.A = 0.0f;
					labelNums[i].Color.A = 0.0f;
				}
			}
		
			// The sprite animates only while the status is shown or fading out.
			happySp.UpdateAnim(dt);
		}
		else
		{
			if(showStatusTimer > 0)
			{
				// The timer is clamped to 0.3 first, so the fade-out starts from a full overlay
				// even though the fade-in ended at 0.5. For example, 0.5 is clamped to 0.3, then
				// minus 0.1 gives 0.2, an alpha of about 0.67.
				if(showStatusTimer >  STATUS_FADE_OUT)
					showStatusTimer = STATUS_FADE_OUT;
				
				showStatusTimer -=dt;
				if(showStatusTimer<0)
					showStatusTimer = 0;
				
				float finalAlpha =(showStatusTimer/STATUS_FADE_OUT);
				
				labelAwait.Color.A = finalAlpha;
				happySp.Color.A = finalAlpha;
				happySp.UpdateAnim(dt);
				
				for(int i=0;i<10;i++)
				{
					labelNums[i].Color.A = 1.0f - finalAlpha;
				}
			}
			else
			{
				labelAwait.Color.A = 0.0f;
				happySp.Color.A = 0.0f;
			}
		}
		
		// The table fade writes the same alphas as the status fade, so it runs only while no
		// status is shown.
		if(!showStatus)
		{
			if(fadeIn)
			{
				// Once fadeTimer reaches FADE_TIME, this branch stops writing alpha.
				if(fadeTimer < FADE_TIME)
				{
					fadeTimer+=dt;
					if(fadeTimer > FADE_TIME)
						fadeTimer = FADE_TIME;
					
					float finalAlpha =(fadeTimer/FADE_TIME);
					
					for(int i=0;i<10;i++)
					{
						labelUsers[i].Color.A = finalAlpha;
						labelScores[i].Color.A = finalAlpha;
						labelNums[i].Color.A = finalAlpha;
					}
				}
			}
			else
			{
				// Skips the fade-out: the rows are refilled and fade in from zero.
				if(noFadeOut && fadeTimer != 0)
				{
					fadeTimer = 0;
					UpdateScores();
					fadeIn = true;
					noFadeOut = false;
				}
				else if(fadeTimer > 0)
				{
					// A click sets fadeTimer to 0.2. With dt 0.05 the row alpha goes 0.75, 0.5,
					// 0.25, and then 0 on the frame the rows are refilled from the new curKey
					// while invisible.
					if(fadeTimer > FADE_TIME)
						fadeTimer = FADE_TIME;
				
					fadeTimer -=dt;
					if(fadeTimer<0)
					{
						fadeTimer = 0;
						UpdateScores();
						fadeIn=true;
					}
					
					float finalAlpha =(fadeTimer/FADE_TIME);
					
					for(int i=0;i<10;i++)
					{
						labelUsers[i].Color.A = finalAlpha;
						labelScores[i].Color.A = finalAlpha;
						labelNums[i].Color.A = finalAlpha;
					}			
				}
			}
		}
		
		// Check touch info
		List<TouchData> touchData = Touch.GetData(0);
		
		// update gesture
		if(touchData.Count == 0)
		{
			// With no touch, the first frame marks the gesture expired but still runs the button
			// updates so they see the release. Later frames return early.
			if(gesture.Expired)
			{
				return;
			}
			else
			{
				gesture.Expired = true;
			}
		}
		else
		{
			// A touch after expiry starts a fresh gesture.
			if(gesture.Expired)
			{
				gesture = new Gesture();
			}
		}
		
		gesture.UpdateGesture(dt,touchData);
		
		// The gesture is passed by ref, so any button's Update can replace the shared gesture that
		// the next button sees.
		backButton.Update(ref gesture);
		smallButton.Update(ref gesture);
		mediumButton.Update(ref gesture);
		largeButton.Update(ref gesture);
		
		// Check buttons
		if(backButton.IsClicked())
		{
			// The active state is replaced by a new MenuState, and the return skips the rest of
			// this frame.
			SoundManager.PlaySound("Sound.Tap");
			
			Globals.GetInstance().SetActiveState(new MenuState());
			return;
		}
		else if (smallButton.IsClicked())
		{
			SoundManager.PlaySound("Sound.Tap");
			smallButton.Enabled = false;
			mediumButton.Enabled = true;
			largeButton.Enabled = true;
			
			smallSel.Color.A = 1.0f;
			mediumSel.Color.A = 0.0f;
			largeSel.Color.A = 0.0f;
			
			// fadeIn false with a full timer starts the fade-out of the old rows. curKey changes
			// now, but UpdateScores runs only when the fade reaches zero, so the old scores are
			// what fade out.
			fadeIn=false;
			fadeTimer = FADE_TIME;
			
			curKey = "small";
			
		}
		else if (mediumButton.IsClicked())
		{
			SoundManager.PlaySound("Sound.Tap");
			smallButton.Enabled = true;
			mediumButton.Enabled = false;
			largeButton.Enabled = true;
			
			smallSel.Color.A = 0.0f;
			mediumSel.Color.A = 1.0f;
			largeSel.Color.A = 0.0f;
			
			fadeIn=false;
			fadeTimer = FADE_TIME;
			
			curKey = "medium";
		}
		else if (largeButton.IsClicked())
		{
			SoundManager.PlaySound("Sound.Tap");
			smallButton.Enabled = true;
			mediumButton.Enabled = true;
			largeButton.Enabled = false;
			
			smallSel.Color.A = 0.0f;
			mediumSel.Color.A = 0.0f;
			largeSel.Color.A = 1.0f;
			
			fadeIn=false;
			fadeTimer = FADE_TIME;
			
			curKey = "large";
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
