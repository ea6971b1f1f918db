/*
 * Horizontal slider whose value follows a touch across the progress-bar texture. The value is a
 * fraction from 0 to 1 in steps of a tenth. The constructor turns the given centre into a left
 * edge and derives the fill and label positions from it. AttemptDrag, also used for clicks,
 * hit-tests that box and recomputes both the fraction and the fill width.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace RalveBex.Framework.UI
{
	internal class ToggleBar : GameObj
	{
		private Vector2 pos;
		private float percent;
		private Vector2 barPos;
		private Vector2 valTxtPos;
		private Rectangle srcBar;

		// Constructors
		public ToggleBar (Vector2 pos, float percent)
		{
			this.percent = percent;
			this.pos = new Vector2(pos.X, pos.Y);
			barPos = new Vector2(pos.X, pos.Y);
			
			this.pos.X -= ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressBar").Width / 2;
			barPos.X -= ResourceManager.GetInstance().GetTexture ("HUD.Options.ProgressBar").Width / 2 - 24;
			barPos.Y += 11;
			valTxtPos = new Vector2(this.pos.X + ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressBar").Width, this.pos.Y);
			valTxtPos.X += 10;
			valTxtPos.Y += 15;
			// The fill keeps a 24-pixel stub and scales the rest: with a 224-pixel switch texture
			// and 0.5, it is 24 + 100 = 124.
			srcBar = new Rectangle(0, 0, 24 + (int)((ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressSwitch").Width - 24) * percent), ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressSwitch").Height);
		}

		public bool AttemptClick (Vector2 dragPos)
		{
			return AttemptDrag(dragPos);
		}

		public bool AttemptDrag (Vector2 dragPos)
		{
			if (dragPos.X >= pos.X && dragPos.X <= pos.X + ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressBar").Width)
			{
				if (dragPos.Y >= pos.Y && dragPos.Y <= pos.Y + ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressBar").Height)
				{
					percent = (dragPos.X - pos.X) / ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressBar").Width;
					// Rounds to tenths, e.g. 0.483 becomes 0.5; Math.Round's default round-to-even
					// rule sends an exact half such as 0.25 to 0.2.
					percent = (float)((Math.Round(percent*10.0f))/10.0f);
					srcBar = new Rectangle(0, 0, 24 + (int)((ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressSwitch").Width - 24) * percent), ResourceManager.GetInstance().GetTexture("HUD.Options.ProgressSwitch").Height);
					return true;
				}
			}

			return false;
		}

		public void Update(float dt)
		{

		}

		public void Draw()
		{

		}

		// Accessors
		internal float GetPercent ()
		{
			return percent;
		}
	}
}
