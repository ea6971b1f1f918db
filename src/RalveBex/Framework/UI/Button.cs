/*
 * Clickable image node that turns per-frame gestures into click and hold flags. When a pressed
 * image is given, it is laid over the normal one and swapped in by alpha while the button is held.
 * Hit testing uses a bounds rectangle that SetX, SetY and CenterSprite keep in step with Position.
 * Call Update once per frame, then read IsClicked or IsHeld, which describe only that frame.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace RalveBex.Framework.UI
{
	public class Button : Node, GameObj
	{
		private Sprite imgNormal = null;
		private Sprite imgPressed = null;

		/// <summary>
		/// Hit area in parent coordinates; after CenterSprite its corner is offset by half the
		/// size, e.g. width 100 at x 400 gives bounds.X 350.
		/// </summary>
		private Rectangle bounds;
		private bool enabled = true;
		private bool held;
		private bool clicked;
		private bool centered;

		public bool Enabled
		{
			get { return enabled;}
			set
			{
				enabled = value;
				float alpha = 1.0f;

				// A disabled button shows at half opacity and Hide uses zero; in both cases Update
				// ignores input.
				if (!value)
					alpha = 0.5f;

				SetAlpha(alpha);
			}
		}

		public void Hide()
		{
			enabled = false;
			SetAlpha(0.0f);
		}

		public void Show()
		{
			enabled = true;
			SetAlpha(1.0f);
		}

		public Button(Node parent, float x, float y, string imgNormal)
			: this(parent, x, y, ResourceManager.GetInstance().GetTexture(imgNormal).Width, ResourceManager.GetInstance().GetTexture(imgNormal).Height, imgNormal, null)
		{
		}
		
		public Button(Node parent, float x, float y, float width, float height, string imgNormal, string imgPressed)
		{
			Position = new Vector2(x, y);

			clicked = false;
			held = false;
			centered = false;

			this.imgNormal = new Sprite(imgNormal);
			this.imgNormal.X = 0;
			this.imgNormal.Y = 0;
			this.imgNormal.Quad.S.X = width;
			this.imgNormal.Quad.S.Y = height;
			this.imgNormal.Color = new Sce.PlayStation.Core.Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			AddChild(this.imgNormal);

			if (imgPressed != null)
			{
				this.imgPressed = new Sprite(imgPressed);
				this.imgPressed.X = 0;
				this.imgPressed.Y = 0;
				this.imgPressed.Quad.S.X = width;
				this.imgPressed.Quad.S.Y = height;
				// Starts invisible and is shown only while held.
				this.imgPressed.Color = new Sce.PlayStation.Core.Vector4(1.0f, 1.0f, 1.0f, 0.0f);
				AddChild (this.imgPressed);
			}
			
			bounds = new Rectangle(Position.X, Position.Y, width, height);
			
			parent.AddChild(this);
		}
		
		public void Update(ref Gesture gesture)
		{
			// Both flags are cleared each frame, so the previous held state is kept to detect the
			// press and release edges.
			bool wasHeld = held;
			
			clicked = false;
			held = false;
			
			if (!enabled)
				return;
			
			if (gesture != null && !gesture.Handled)
			{
				if (Common.Contains(bounds, gesture.Position))
				{
					if (gesture.Type == Gesture.GestureType.Tap)
						clicked = true;
					
					if (gesture.Type == Gesture.GestureType.Hold)
						held = true;
				}
			}
			
			if (wasHeld != held)
			{
				if (held)
				{
					if (imgPressed != null)
					{
						imgNormal.Color.A = 0.0f;
						imgPressed.Color.A = 1.0f;
					}
				}
				else
				{
					// Ending a hold counts as a click, unless this frame's gesture is a drag or
					// there is none.
					if (gesture != null && gesture.Type != Gesture.GestureType.Drag)
						clicked = true;

					if (imgPressed != null)
					{
						imgNormal.Color.A = 1.0f;
						imgPressed.Color.A = 0.0f;
					}
				}
			}
		}

		public void CenterSprite()
		{
			centered = true;

			imgNormal.CenterSprite();
			
			if (imgPressed != null)
				imgPressed.CenterSprite();

			// Only the hit area moves; GetCenteredX/Y add the half size back, giving Position
			// again.
			bounds.X = bounds.X - GetWidth() / 2;
			bounds.Y = bounds.Y - GetHeight() / 2;
		}
			
		public bool IsHeld()
		{
			return held;
		}
			
		public bool IsClicked()
		{
			return clicked;
		}

		public float GetX()
		{
			return bounds.X;
		}
		
		public float GetY()
		{
			return bounds.Y;
		}

		public float GetCenteredX()
		{
			return bounds.X + GetWidth() / 2;
		}
		
		public float GetCenteredY()
		{
			return bounds.Y + GetHeight() / 2;
		}
		
		public float GetWidth()
		{
			return bounds.Width;
		}
		
		public float GetHeight()
		{
			return bounds.Height;
		}

		public void SetX(float x)
		{
			Position = new Vector2(x, Position.Y);
			bounds.X = x;

			if (centered)
			{
				// Once centred, x names the centre, not the corner.
				bounds.X = x - GetWidth() / 2;
			}
		}

		public void SetY(float y)
		{
			Position = new Vector2(Position.X, y);
			bounds.Y = y;

			if (centered)
			{
				bounds.Y = y - GetHeight() / 2;
			}
		}

		public void SetAlpha(float alpha)
		{
			imgNormal.Color.A = alpha;

			if (imgPressed != null)
				imgPressed.Color.A = held ? alpha : 0.0f;
		}

		public void SetScale(float scale)
		{
			imgNormal.Scale = new Vector2(scale, scale);

			if (imgPressed != null)
				imgPressed.Scale = new Vector2(scale, scale);
		}
	}
}
