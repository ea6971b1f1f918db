// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Imaging): fonts and images
// as this project calls them. A font reads no file and an image holds no pixels.
namespace Sce.PlayStation.Core.Imaging
{
	public enum FontStyle
	{
		Regular,
		Bold
	}

	public enum ImageMode
	{
		Rgba
	}

	public class Font : System.IDisposable
	{
		public int Size { get; private set; }

		public Font(string filename, int size, FontStyle style)
		{
			Size = size;
		}

		public void Dispose()
		{
		}
	}

	public struct ImageSize
	{
		public int Width;
		public int Height;

		public ImageSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public struct ImageColor
	{
		public int R;
		public int G;
		public int B;
		public int A;

		public ImageColor(int r, int g, int b, int a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
	}

	public struct ImagePosition
	{
		public int X;
		public int Y;

		public ImagePosition(int x, int y)
		{
			X = x;
			Y = y;
		}
	}

	public class Image : System.IDisposable
	{
		private ImageSize size;

		public Image(ImageMode mode, ImageSize size, ImageColor color)
		{
			this.size = size;
		}

		public void DrawText(string text, ImageColor color, Font font, ImagePosition position)
		{
		}

		/// <summary>
		/// These bytes are all zero; the SDK's image gives the pixels drawn on it.
		/// </summary>
		public byte[] ToBuffer()
		{
			return new byte[size.Width * size.Height * 4];
		}

		public void Dispose()
		{
		}
	}
}
