/*
 * Sprite whose texture is text rendered on the CPU. Changing Text, TextColor or FontSize redraws
 * the string into a fresh width-by-height image, uploads it to a new texture and disposes the
 * previous one; FontSize rebuilds the font first. The font-choice setters only store flags, which
 * take effect at the next FontSize assignment.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace RalveBex.Framework.UI
{
	public class TextSprite : SpriteUV
	{
		// Private
		private Texture2D tex;
		private Font font;
		private string text;
		private int width = 0;
		private int height = 0;
		private Vector2 pos;
		private bool useKomika = false;
		private bool useInstruction = false;
		private bool useHVDComicSerif = true;
		private int fontSize = 120;
		private ImageColor textColor = new ImageColor();
		
		// Public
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

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
				UpdateText();
			}
		}

		public int FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				fontSize = value;
				UpdateFont ();
				UpdateText ();
			}
		}

		public ImageColor TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor = value;
				UpdateText();
			}
		}

		public TextSprite(string text, int width, int height): base()
		{
			this.width = width;
			this.height = height;
			this.text = text;
			textColor = new ImageColor(255, 255, 255, 255);

			// Init
			UpdateFont();
			UpdateText();
		}
		
		/// <summary>
		/// Releases the texture made by the last UpdateText.
		/// </summary>
		~TextSprite()
		{
			if (tex != null)
				tex.Dispose();
		}

		public void SetKomikaFont(bool komikaFont)
		{
			useKomika = komikaFont;
		}

		public void SetInstruction(bool instruction)
		{
			useInstruction = instruction;
		}

		public void SetHVDComicSerif(bool hvdComicSerif)
		{
			useHVDComicSerif = hvdComicSerif;
		}

		private void UpdateFont()
		{		
			if (font != null)
				font.Dispose();
			// The first set flag wins: Komika, then Instruction, then HVDComicSerif (on by
			// default), else ComicNote.
			if (useKomika)
				font = new Font("/Application/Resources/Fonts/KomikaTitle.ttf", fontSize, FontStyle.Regular);
			else if (useInstruction)
				font = new Font("/Application/Resources/Fonts/Instruction.ttf", fontSize, FontStyle.Regular);
			else if (useHVDComicSerif)
				font = new Font("/Application/Resources/Fonts/HVDComicSerif.ttf", fontSize, FontStyle.Regular);
			else
				font = new Font("/Application/Resources/Fonts/ComicNote.ttf", fontSize, FontStyle.Regular);
		}
		
		private void UpdateText()
		{
			// The canvas has zero alpha, so only the drawn glyphs are visible; anything past width
			// or height falls outside the image.
			Image image = new Image(ImageMode.Rgba, new ImageSize(width, height), new ImageColor(255, 0, 0, 0));
			image.DrawText(text, textColor, font, new ImagePosition(0, 0));
			
			Texture2D oldTex = tex;
			tex = new Texture2D(width, height, false, PixelFormat.Rgba);
			tex.SetPixels(0, image.ToBuffer());
			image.Dispose();
			
			// The new texture is installed and the quad resized before the old one is disposed, so
			// the sprite never refers to a freed texture.
			TextureInfo ti = new TextureInfo();
			ti.Texture = tex;
			TextureInfo = ti;
			Quad.S = ti.TextureSizef;
			
			if (oldTex != null)
				oldTex.Dispose();
		}
	}
}
