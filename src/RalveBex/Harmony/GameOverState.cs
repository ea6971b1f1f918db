/*
 * Shows the end-of-game results and then steps through any rewards earned. The constructor lays
 * out the stopwatch and coin rows, an XP bar filled to the player's progress within the current
 * rank, and hidden unlock and high score texts. Update commits the stats on its first call, waits
 * TIME_TO_START, then runs three timed phases in order: the time count-up, the coin count-up, and
 * the XP fill, which adds the coins to XP and queues a name and image for each rank crossed. After
 * that, each continue click fades out the current content and fades in the next queued entry, and
 * once none remain a click returns to MenuState.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
namespace RalveBex.Harmony
{
	public class GameOverState : RalveBex.Framework.UI.GameState
	{
		/// <summary>
		/// Layout in screen units: the coin row sits STATS_Y_OFFSET below the time row for both its
		/// icon and its label.
		/// </summary>
		const int STATS_X_HUDSTART = 320;
		const int STATS_X_START = 390;
		const int STATS_Y_HUDSTART = 385;
		const int STATS_Y_START = 380;
		const int STATS_Y_OFFSET = 70;
		const int STATS_Y_BAGOFFSET = 180;

		const int UNLOCKS_Y_START = 400;

		const int XPBAR_Y = 215;
		const int XPBAR_NEXT_Y = 170;

		const int BACKGROUND_ADJUST = 30;

		/// <summary>
		/// Phase lengths in seconds: a start delay, then the time count-up, the coin count-up and
		/// the XP fill run one after another, and each unlock step fades out and then in over
		/// TIME_TO_FADE.
		/// </summary>
		const float TIME_TO_START = 1;
		const float TIME_TO_TIME = 2;
		const float TIME_TO_COIN = 2;
		const float TIME_TO_ADD = 4;

		const float TIME_TO_FADE = 1;

		private RalveBex.Framework.Gesture gesture;

		private float startTimer;
		private float timeTimer;
		private float coinTimer;
		private float addTimer;

		private List<Label> statsLabels;
		private List<RalveBex.Framework.UI.Sprite> statsSps;
		private Label labelTimeTaken;
		private Label labelCoins;

		private RalveBex.Framework.UI.Sprite xpFrameSp;
		private RalveBex.Framework.UI.Sprite xpBarSp;
		private Label xpNextLevel;

		/// <summary>
		/// XP bounds of the rank the bar currently shows; the bar width is the fraction of the way
		/// from prevLevelXp to nextLevelXp.
		/// </summary>
		private int prevLevelXp;
		private int nextLevelXp;

		private float fadeOutStatsTimer;
		private float fadeInUnlockTimer;

		private Label unlockLabel;
		private Label highscoreLabel;

		private List<Label> unlockItemNames;
		private List<RalveBex.Framework.UI.Sprite> unlockItemImgs;

		/// <summary>
		/// Index into unlockItemNames and unlockItemImgs of the entry on screen; it stays -1 until
		/// the first continue click advances it.
		/// </summary>
		private int currUnlock;
		private string unlockString;

		private bool showUnlocks;
		private bool hasUnlocks;
		private bool addHighScore;
		private bool highscoreUnlock;

		private RalveBex.Framework.UI.Button continueBut;

		/// <summary>
		/// Makes CommitAndSaveStats run once, on the first Update.
		/// </summary>
		private bool commitTick;


		private int curXp;
		/// <summary>
		/// True when the current rank has no next rank (GetXPForNextRank returned a negative
		/// value); the bar is then shown full.
		/// </summary>
		private bool maxOnly;
		private int rankMod;



		public GameOverState ()
		{
			AddChild (new RalveBex.Framework.UI.Sprite ("UI.GameOver.Background"));

			statsSps = new List<RalveBex.Framework.UI.Sprite> ();
			statsLabels = new List<Label> ();

			RalveBex.Framework.UI.Sprite stopwatch = new RalveBex.Framework.UI.Sprite ("UI.Score.Stopwatch");
			stopwatch.X = STATS_X_HUDSTART;
			stopwatch.Y = STATS_Y_HUDSTART;
			AddChild (stopwatch);
			statsSps.Add (stopwatch);

			RalveBex.Framework.UI.Sprite coinBag = new RalveBex.Framework.UI.Sprite ("UI.Score.CoinBag");
			coinBag.X = STATS_X_HUDSTART;
			coinBag.Y = STATS_Y_HUDSTART - STATS_Y_OFFSET;
			AddChild (coinBag);
			statsSps.Add (coinBag);

			labelTimeTaken = AddLabel ("00:00.000", STATS_X_START, STATS_Y_START, Framework.ResourceManager.GetInstance ().GetMenuFontmap (60));
			labelCoins = AddLabel ("0", STATS_X_START, STATS_Y_START - STATS_Y_OFFSET, Framework.ResourceManager.GetInstance ().GetMenuFontmap (60));
			statsLabels.Add (labelTimeTaken);
			statsLabels.Add (labelCoins);

			// The XP bar starts at the player's XP before this game; Update adds the coins to it.
			curXp = StatsManager.Instance.XP;
			int rank = StatsManager.Instance.GetRank (curXp);
			// Example: with prevLevelXp 100, nextLevelXp 300 and curXp 150, the bar source width
			// is 50/200, a quarter of the texture.
			prevLevelXp = rank == 0 ? StatsManager.RANK0 : StatsManager.Instance.GetXPForNextRank (rank - 1);
			nextLevelXp = StatsManager.Instance.GetXPForNextRank (rank);
			maxOnly = nextLevelXp < 0;

			xpBarSp = new RalveBex.Framework.UI.Sprite ("UI.XP.Bar");
			xpBarSp.X = Globals.GetInstance ().GetHalfScreenWidth () - BACKGROUND_ADJUST - xpBarSp.TextureInfo.Texture.Width / 2f;
			xpBarSp.Y = XPBAR_Y;
			if (!maxOnly) {
				xpBarSp.SetSourceWidth (xpBarSp.TextureInfo.Texture.Width * (((float)(curXp - prevLevelXp)) / (float)(nextLevelXp - prevLevelXp)));
			}
			AddChild (xpBarSp);

			xpFrameSp = new RalveBex.Framework.UI.Sprite ("UI.XP.Frame");
			xpFrameSp.X = xpBarSp.X;
			xpFrameSp.Y = XPBAR_Y;
			AddChild (xpFrameSp);

			xpNextLevel = AddLabel ("", xpBarSp.X, XPBAR_NEXT_Y, Framework.ResourceManager.GetInstance ().GetScoreFontmap (32));

			unlockLabel = AddLabel ("  Congratulations!\nYou have unlocked:\n\n", xpBarSp.X, UNLOCKS_Y_START, Framework.ResourceManager.GetInstance ().GetScoreFontmap (32));
			// The unlock and high score texts start fully transparent and are faded in by Update.
			unlockLabel.Color.A = 0;
			highscoreLabel = AddLabel ("" + StatsManager.Instance.Coins, Framework.Common.Width / 2f - BACKGROUND_ADJUST, 141, Framework.ResourceManager.GetInstance ().GetScoreFontmap (32));
			highscoreLabel.Color.A = 0;

			unlockItemNames = new List<Label> ();
			unlockItemImgs = new List<RalveBex.Framework.UI.Sprite> ();
			currUnlock = -1;

			continueBut = new RalveBex.Framework.UI.Button (this, Globals.GetInstance ().GetHalfScreenWidth () - BACKGROUND_ADJUST - 150, 30, "UI.Menu.Continue");
			// Stays disabled until the XP fill or an unlock fade-in completes.
			continueBut.Enabled = false;

			gesture = new RalveBex.Framework.Gesture ();

			ScheduleUpdate ();
		}

		public override void Update (float dt)
		{
			if (!commitTick) {
				commitTick = true;
				// A true result marks a high score and also sets hasUnlocks, so the continue
				// button shows a trophy entry before leaving.
				if (StatsManager.Instance.CommitAndSaveStats ()) {
					addHighScore = true;
					hasUnlocks = true;
				}
			}

			// Nothing after this point, touch input included, is processed until TIME_TO_START has
			// passed.
			if (startTimer < TIME_TO_START) {
				startTimer += dt;
			} else {
				if (showUnlocks) {
					if (fadeOutStatsTimer < TIME_TO_FADE) {
						fadeOutStatsTimer += dt;
						// Clamping makes the fade end at exactly zero alpha; SaveData runs on the
						// frame each fade-out completes, so once per unlock step.
						if (fadeOutStatsTimer > TIME_TO_FADE) {
							fadeOutStatsTimer = TIME_TO_FADE;
							SaveManager.Instance.SaveData ();
						}
						
						float inv = 1 - (fadeOutStatsTimer / TIME_TO_FADE);
						// The first step fades out the statistics; later steps fade out the
						// previous unlock entry.
						if (currUnlock >= 1) {
							unlockItemNames [currUnlock - 1].Color.A = inv;
							unlockItemImgs [currUnlock - 1].Color.A = inv;
						} else {
							foreach (Label lab in statsLabels) {
								lab.Color.A = inv;
							}
							foreach (RalveBex.Framework.UI.Sprite sp in statsSps) {
								sp.Color.A = inv;
							}
						}
					} else if (fadeInUnlockTimer < TIME_TO_FADE) {
						fadeInUnlockTimer += dt;
						if (fadeInUnlockTimer > TIME_TO_FADE) {
							fadeInUnlockTimer = TIME_TO_FADE;
							continueBut.Enabled = true;
						}
						float fadeTime = (fadeInUnlockTimer / TIME_TO_FADE);
						// The shared heading fades in only with the first entry and then stays
						// visible.
						if (currUnlock == 0) {
							unlockLabel.Color.A = fadeTime;
						}
						unlockItemNames [currUnlock].Color.A = fadeTime;
						unlockItemImgs [currUnlock].Color.A = fadeTime;
						if (highscoreUnlock) {
							highscoreLabel.Color.A = fadeTime;
						}
					}
				} else {
					if (timeTimer < TIME_TO_TIME) {
						// Timers start at exactly 0, so the sound plays only on the first frame of
						// the phase.
						if (timeTimer == 0) {
							RalveBex.Framework.SoundManager.PlaySound ("Sound.Counter");
						}
						timeTimer += dt;
						if (timeTimer > TIME_TO_TIME) {
							RalveBex.Framework.SoundManager.StopAllSfx ();
							timeTimer = TIME_TO_TIME;
						}
						// Shows TimeTaken scaled by progress. Example: TimeTaken 75.25 at the end
						// gives secFull 75, milli 250, mins 1, then secFull 15 and the text
						// 01:15.250.
						float totTime = StatsManager.Instance.TimeTaken * (timeTimer / TIME_TO_TIME);
						int secFull = (int)totTime;
						int milli = (int)((totTime - secFull) * 1000);
						int mins = (int)(totTime / 60);
						secFull -= mins * 60;
						// Above 99 minutes the two-digit minute field cannot hold the value, so a
						// fixed maximum text is shown.
						if (mins > 99) {
							labelTimeTaken.Text = "99:99.999";
						} else {
							string minStr = "" + mins;
							if (mins < 10) {
								minStr = "0" + mins;
							}
							string secStr = "" + secFull;
							if (secFull < 10) {
								secStr = "0" + secFull;
							}
							string milliStr = "" + milli;
							if (milli < 10) {
								milliStr = "00" + milli;
							} else if (milli < 100) {
								milliStr = "0" + milli;
							}
							labelTimeTaken.Text = minStr + ":" + secStr + "." + milliStr;
						}
					} else if (coinTimer < TIME_TO_COIN) {
						if (coinTimer == 0) {
							RalveBex.Framework.SoundManager.PlaySound ("Sound.Coins");
						}
						coinTimer += dt;
						if (coinTimer > TIME_TO_COIN) {
							RalveBex.Framework.SoundManager.StopAllSfx ();
							RalveBex.Framework.SoundManager.PlaySound ("Sound.Till");
							coinTimer = TIME_TO_COIN;
						}
						// Counts up from 0 to the game's coin total over TIME_TO_COIN.
						int coins = (int)(StatsManager.Instance.Coins * (coinTimer / TIME_TO_COIN));
						labelCoins.Text = "" + coins;
					} else if (addTimer < TIME_TO_ADD) {
						if (maxOnly) {
							// With no next rank there is nothing to animate, so the bar is filled
							// and the phase ends at once without the counter sound.
							xpBarSp.SetSourceWidth (xpBarSp.TextureInfo.Texture.Width);
							addTimer = TIME_TO_ADD;
						} else {
							if (addTimer == 0) {
								RalveBex.Framework.SoundManager.PlaySound ("Sound.Counter");
							}
							addTimer += dt;
							if (addTimer > TIME_TO_ADD) {
								RalveBex.Framework.SoundManager.StopAllSfx ();
								addTimer = TIME_TO_ADD;
							}
							
							float xpTime = (addTimer / TIME_TO_ADD);
							// Coins are added to the starting XP one for one, in proportion to the
							// elapsed fill time.
							int xp = curXp + (int)(StatsManager.Instance.Coins * xpTime);

							// Crossing the next threshold performs that rank's unlock and queues a
							// hidden name and image for the unlock sequence.
							if (xp >= nextLevelXp) {
								hasUnlocks = true;
								StatsManager.Instance.PerformUnlockForRank (StatsManager.Instance.GetRank (xp));
								//Set up unlock details
								Label label = new Label ();
								label.Position = new Vector2 (Framework.Common.Width / 2f - BACKGROUND_ADJUST, 141);
								label.Text = StatsManager.Instance.GetUnlockName (StatsManager.Instance.GetRank (xp));
								label.FontMap = Framework.ResourceManager.GetInstance ().GetScoreFontmap (32);
								label.Color.A = 0;
					
								Bounds2 bounds = new Bounds2 ();
								label.GetContentWorldBounds (ref bounds);
					
								float nameWidth = bounds.Max.X - bounds.Min.X;
					
								// Measures the text placed at the centre point and moves it left
								// by half its width so it ends up centred.
								label.Position = new Vector2 (label.Position.X - nameWidth / 2, label.Position.Y);
					
								unlockItemNames.Add (label);
								AddChild (label);
					
								RalveBex.Framework.UI.Sprite img = new Framework.UI.Sprite (StatsManager.Instance.GetUnlockImage (StatsManager.Instance.GetRank (xp)));
								img.X = Globals.GetInstance ().GetHalfScreenWidth () - BACKGROUND_ADJUST - img.TextureInfo.Texture.Width / 2f;
								img.Y = 281 - img.TextureInfo.Texture.Height / 2f;
					
								img.Color.A = 0;
								AddChild (img);
								unlockItemImgs.Add (img);
					
					

								// If a further rank exists, xp is held at the threshold just
								// crossed and the bounds move up one rank, so the bar restarts
								// from empty; a later frame whose xp passes the new threshold
								// unlocks the next rank.
								if (StatsManager.Instance.GetXPForNextRank (StatsManager.Instance.GetRank (xp)) >= 0) {
									rankMod++;
									xp = nextLevelXp;
									prevLevelXp = StatsManager.Instance.GetXPForNextRank (StatsManager.Instance.GetRank (xp) - 1);
									nextLevelXp = StatsManager.Instance.GetXPForNextRank (StatsManager.Instance.GetRank (xp));
								} else {
									maxOnly = true;
								}
							}
							if (!maxOnly) {
								// Shows the next rank number out of 10 and the XP still needed to
								// reach it.
								xpNextLevel.Text = "Rank " + (StatsManager.Instance.GetRank (xp) + 1) + "/10 In " + (nextLevelXp - xp);
								xpBarSp.SetSourceWidth (xpBarSp.TextureInfo.Texture.Width * (((float)(xp - prevLevelXp)) / (float)(nextLevelXp - prevLevelXp)));
							} else {
								xpNextLevel.Text = "";
								xpBarSp.SetSourceWidth (xpBarSp.TextureInfo.Texture.Width);
							}
						}
						// The clamp above sets addTimer to exactly TIME_TO_ADD, so this equality
						// holds on the phase's final frame.
						if (addTimer == TIME_TO_ADD) {
							continueBut.Enabled = true;
						}
					}
				}

				List<TouchData> touchData = Touch.GetData (0);

				// An empty touch frame expires the gesture but still updates it once so the
				// release reaches the button; further empty frames return early, and a new touch
				// after expiry starts a fresh Gesture.
				if (touchData.Count == 0) {
					if (gesture.Expired) {
						return;
					}
					gesture.Expired = true;
				} else {
					if (gesture.Expired) {
						gesture = new RalveBex.Framework.Gesture ();
					}
				}

				gesture.UpdateGesture (dt, touchData);

				continueBut.Update (ref gesture);
				if (continueBut.IsClicked ()) {
					// Advances while unlock entries remain to be shown; otherwise the click
					// returns to the menu.
					if ((hasUnlocks && !showUnlocks) || (hasUnlocks && showUnlocks && currUnlock < unlockItemNames.Count - 1)) {
						RalveBex.Framework.SoundManager.PlaySound ("Sound.Tap");
						// On the first click of a high-score game, a trophy entry is appended
						// after any rank unlocks, so it is the last entry.
						if (!showUnlocks && addHighScore) {
							Label label = new Label ();
							label.Position = new Vector2 (Framework.Common.Width / 2f - BACKGROUND_ADJUST, 141);
							label.Text = " ";
							label.FontMap = Framework.ResourceManager.GetInstance ().GetScoreFontmap (32);
							label.Color.A = 0;
				
							Bounds2 bounds = new Bounds2 ();
							label.GetContentWorldBounds (ref bounds);
				
							float nameWidth = bounds.Max.X - bounds.Min.X;
				
							label.Position = new Vector2 (label.Position.X - nameWidth / 2, label.Position.Y);
				
							unlockItemNames.Add (label);
							AddChild (label);
                            RalveBex.Framework.UI.Sprite img = new Framework.UI.Sprite("UI.Unlocks.Trophy");
							img.X = Globals.GetInstance ().GetHalfScreenWidth () - BACKGROUND_ADJUST - img.TextureInfo.Texture.Width / 2f;
							img.Y = 281 - img.TextureInfo.Texture.Height / 2f;
				
							img.Color.A = 0;
							AddChild (img);
							unlockItemImgs.Add (img);
						}
						// Matches when the step about to be shown is the last entry, the trophy.
						// Example: two rank unlocks plus the trophy give Count 3, and the third
						// click, with currUnlock 1, switches the heading.
						if (addHighScore && currUnlock == unlockItemNames.Count - 2) {
							unlockLabel.Text = "  Congratulations!\nYou got a high score!\n\n";
							highscoreUnlock = true;
						}
						showUnlocks = true;
						continueBut.Enabled = false;
						// Resetting both timers restarts the fade-out of the current content and
						// the fade-in of the new entry.
						currUnlock++;
						fadeOutStatsTimer = 0;
						fadeInUnlockTimer = 0;
					} else {
						RalveBex.Framework.SoundManager.PlaySound ("Sound.Tap");
						Globals.GetInstance ().SetActiveState (new MenuState ());
					}
				}
			}
		}

		public bool BlocksDraw ()
		{
			return false;
		}

		public bool BlocksUpdate ()
		{
			return false;
		}
	}
}
