// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Graphics): a texture knows its
// file and its size, read from the PNG or DDS header; nothing is drawn.
using System;
using System.IO;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum PixelFormat
	{
		Rgba
	}

	public class Texture2D : IDisposable
	{
		public string FileName { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }

		public Texture2D(string fileName, bool mipmap)
		{
			byte[] head = new byte[24];
			using (FileStream file = File.OpenRead(fileName))
			{
				file.ReadExactly(head, 0, head.Length);
			}
			FileName = fileName;
			if (head[0] == 'D' && head[1] == 'D' && head[2] == 'S')
			{
				Height = BitConverter.ToInt32(head, 12);
				Width = BitConverter.ToInt32(head, 16);
			}
			else
			{
				Width = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
				Height = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
			}
		}

		public Texture2D(int width, int height, bool mipmap, PixelFormat format)
		{
			Width = width;
			Height = height;
		}

		/// <summary>
		/// This body keeps nothing; the SDK's texture takes these pixels as its image.
		/// </summary>
		public void SetPixels(int level, byte[] pixels)
		{
		}

		public void Dispose()
		{
		}
	}

	public class GraphicsContext
	{
		public static readonly ImageSize[] ScreenSizes = { new ImageSize(960, 544) };

		public void SetClearColor(Vector4 color)
		{
		}

		// The display's next frame: a short wait, so that the app's own threads run beside it.
		public void SwapBuffers()
		{
			System.Threading.Thread.Sleep(1);
		}
	}
}
