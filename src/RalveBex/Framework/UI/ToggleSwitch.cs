/*
 * Two-state switch made of a bar sprite and a knob sprite added to the given scene. CheckClick
 * flips the state at once when the point falls inside the bar. Update, run each frame with the
 * elapsed time, then slides the knob to its new end over MOVE_TIME seconds. IsSelected therefore
 * reports the new state while the knob is still moving.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace RalveBex.Framework.UI
{
	internal class ToggleSwitch : GameObj
	{
		private Sprite toggle;
		private Sprite tSwitch;
		private Vector2 pos;
		private bool switchOn;
		private Vector2 offPos;
		private Vector2 onPos;
		private bool switchBar = false;
		private float moveTimer = 0.0f;
		private float MOVE_TIME = 0.2f;
		
		// Constructors
		public ToggleSwitch (Scene scene, Vector2 pos, bool on)
		{
			this.pos = new Vector2(pos.X, pos.Y);
			offPos = new Vector2(pos.X, pos.Y);
			onPos = new Vector2(pos.X, pos.Y);
			switchOn = on;
			
			// The off end is on the right and the on end on the left, each 20 pixels in from the
			// bar's edge: a 200-pixel bar and 60-pixel knob at x 500 give off 550 and on 450.
			offPos.X = this.pos.X + ResourceManager.GetInstance().GetTexture("HUD.Options.Bar").Width / 2 - ResourceManager.GetInstance().GetTexture("HUD.Options.Switch").Width / 2;
			offPos.X -= 20;
			onPos.X = this.pos.X - ResourceManager.GetInstance().GetTexture("HUD.Options.Bar").Width / 2 + ResourceManager.GetInstance().GetTexture("HUD.Options.Switch").Width / 2;
			onPos.X += 20;

			toggle = new Sprite("HUD.Options.Bar");
			toggle.CenterSprite();
			toggle.X = pos.X;
			toggle.Y = pos.Y;
			scene.AddChild(toggle);

			tSwitch = new Sprite("HUD.Options.Switch");
			tSwitch.CenterSprite();
			if (on)
			{
				tSwitch.X = onPos.X;
				tSwitch.Y = onPos.Y;
			}
			else
			{
				tSwitch.X = offPos.X;
				tSwitch.Y = offPos.Y;
			}
			scene.AddChild(tSwitch);
		}
		
		public bool CheckPos (Vector2 clickPos)
		{
			// The box is the bar's size centred on pos, matching the centred bar sprite.
			if (clickPos.X >= pos.X - ResourceManager.GetInstance().GetTexture("HUD.Options.Bar").Width / 2 && clickPos.X <= pos.X + ResourceManager.GetInstance().GetTexture("HUD.Options.Bar").Width / 2)
			{
				if (clickPos.Y >= pos.Y - ResourceManager.GetInstance().GetTexture("HUD.Options.Bar").Height / 2 && clickPos.Y <= pos.Y + ResourceManager.GetInstance().GetTexture("HUD.Options.Bar").Height / 2)
				{
					return true;
				}
			}

			return false;
		}
		
		public bool CheckClick (Vector2 clickPos)
		{
			if (CheckPos (clickPos))
			{
				switchOn = !switchOn;
				switchBar = true;
				return true;
			}
			
			return false;
		}

		public void Update (float dt)
		{
			if (switchBar)
			{
				moveTimer += dt;

				if (switchOn)
				{
					// Linear slide: with the numbers above, after 0.1 s the knob is at 550 - 100 ×
					// 0.5 = 500. Reaching MOVE_TIME snaps it to the end and stops the slide.
					tSwitch.X = offPos.X - (offPos.X - onPos.X) * (moveTimer / MOVE_TIME);
					if (moveTimer >= MOVE_TIME)
					{
						switchBar = false;
						moveTimer = 0.0f;
						tSwitch.X = onPos.X;
					}
				}
				else
				{
					tSwitch.X = onPos.X + (offPos.X - onPos.X) * (moveTimer / MOVE_TIME);
					if (moveTimer >= MOVE_TIME)
					{
						switchBar = false;
						moveTimer = 0.0f;
						tSwitch.X = offPos.X;
					}
				}
			}
		}
		
		// Accessors
		internal bool IsSelected ()
		{
			return switchOn;
		}
	}
}
