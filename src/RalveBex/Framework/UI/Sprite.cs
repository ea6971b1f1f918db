/*
 * Texture-backed sprite that can show a sub-rectangle of its texture given in pixels. The
 * constructors size the quad to the full texture and record that size. The SetSource methods turn
 * pixel values into UV fractions of it, clamped to 0–1, and shrink the quad to match, while
 * ResetSource restores the whole image.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace RalveBex.Framework.UI
{
	public class Sprite : SpriteUV
	{
		private float originWidth;
		private float originHeight;
		/// <summary>
		/// Cached position, so X and Y can each set one axis and write the whole vector back.
		/// </summary>
		private Vector2 pos;
		
		public float X
		{ 
			get
			{
				return pos.X;
			}
			set
			{
				pos.X = value;
				Position = pos;
			}
		}
		
		public float Y
		{ 
			get
			{
				return pos.Y;
			}
			set
			{
				pos.Y = value;
				Position = pos;
			}
		}

		public Sprite(string textureName): base()
		{
			this.Name = textureName;
			TextureInfo = new TextureInfo(ResourceManager.GetInstance().GetTexture(textureName));
			Init ();
		}

		public Sprite(Texture2D texture)
		{
			TextureInfo = new TextureInfo(texture);
			Init ();
		}

		private void Init()
		{
			Quad.S = TextureInfo.TextureSizef;

			Position = pos;
			originWidth = TextureInfo.TextureSizef.X;
			originHeight = TextureInfo.TextureSizef.Y;
		}

		public void SetSourceSize(Vector2 size)
		{
			SetSourceWidth(size.X);
			SetSourceHeight(size.Y);
		}
		
		public void SetSourceX(float newX)
		{

			float percent = newX / originWidth;
			if (percent > 1)
			{
				percent = 1;
			}
			else if (percent < 0)
			{
				percent = 0;
			}

			UV.T.X = percent;
		}

		public void SetSourceY(float newY)
		{
			float percent = newY / originHeight;
			if (percent > 1)
			{
				percent = 1;
			}
			else if (percent < 0)
			{
				percent = 0;
			}
			
			UV.T.Y = percent;
		}

		public void SetSourceWidth(float width)
		{
			// Example: with a 200-pixel-wide texture, 50 gives UV.S.X 0.25 and a 50-pixel quad;
			// 300 clamps to the full 200.
			float percent = width / originWidth;
			if (percent > 1)
			{
				percent = 1;
			}
			else if (percent < 0)
			{
				percent = 0;
			}
			
			UV.S.X = percent;
			Quad.S.X = originWidth * UV.S.X;
		}

		public void SetSourceHeight(float height)
		{
			float percent = height / originHeight;
			if (percent > 1)
			{
				percent = 1;
			}
			else if (percent < 0)
			{
				percent = 0;
			}
			
			UV.S.Y = percent;
			Quad.S.Y = originHeight * UV.S.Y;
			// Sets the vertical offset from the height, so it overrides an earlier SetSourceY;
			// SetSourceSize also ends here.
			UV.T.Y = 1.0f - UV.S.Y;
		}

		public void ResetSource()
		{
			UV.S.X = 1.0f;
			UV.S.Y = 1.0f;
			UV.T.X = 0.0f;
			UV.T.Y = 0.0f;

			Quad.S.X = originWidth;
			Quad.S.Y = originHeight;
		}
		
		~Sprite()
		{
		}
	}
}	
