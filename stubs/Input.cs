// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Input and .Environment): the
// touch screen is read from standard input, one command a line, by SystemEvents.CheckEvents()
// once a frame:
//   wait N                 N frames with no finger down
//   touch X Y N            a finger held at (X, Y) for N frames
//   drag X1 Y1 X2 Y2 N     a finger moved in a straight line over N frames
//   screen                 the next Render prints the screen
// Points are pixels of the 960x544 screen, origin at the bottom left. When the input ends,
// the app is closed and the process exits with 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Input
{
	public struct TouchData
	{
		public float X;
		public float Y;
	}

	public static class Touch
	{
		internal static List<TouchData> current = new List<TouchData>();

		public static List<TouchData> GetData(int deviceIndex)
		{
			return new List<TouchData>(current);
		}
	}
}

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		private static float[] points = new float[4];
		private static int frame;
		private static int frames;
		private static bool fingerDown;
		private static bool closing;

		internal static bool screenRequested;

		public static void CheckEvents()
		{
			Touch.current.Clear();
			while (frame == frames)
			{
				if (closing)
					Close();
				string line = Console.In.ReadLine();
				if (line == null)
				{
					// A screen asked for at the very end is still printed.
					if (!screenRequested)
						Close();
					closing = true;
					return;
				}
				Read(line);
			}

			if (fingerDown)
			{
				float t = frames == 1 ? 1f : (float)frame / (frames - 1);
				float x = points[0] + (points[2] - points[0]) * t;
				float y = points[1] + (points[3] - points[1]) * t;
				TouchData data = new TouchData();
				data.X = x / 960f - 0.5f;
				data.Y = 0.5f - y / 544f;
				Touch.current.Add(data);
			}
			frame++;
		}

		private static void Read(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return;

			float[] numbers = new float[words.Length - 1];
			for (int i = 1; i < words.Length; i++)
			{
				if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]))
				{
					numbers = null;
					break;
				}
			}

			if (words[0] == "screen" && numbers != null && numbers.Length == 0)
			{
				screenRequested = true;
			}
			else if (words[0] == "wait" && numbers != null && numbers.Length == 1)
			{
				Start(false, numbers[0], 0, 0, 0, 0);
			}
			else if (words[0] == "touch" && numbers != null && numbers.Length == 3)
			{
				Start(true, numbers[2], numbers[0], numbers[1], numbers[0], numbers[1]);
			}
			else if (words[0] == "drag" && numbers != null && numbers.Length == 5)
			{
				Start(true, numbers[4], numbers[0], numbers[1], numbers[2], numbers[3]);
			}
			else
			{
				Console.Error.WriteLine("unknown command: " + line);
			}
		}

		private static void Start(bool finger, float count, float x1, float y1, float x2, float y2)
		{
			fingerDown = finger;
			frames = Math.Max(0, (int)count);
			frame = 0;
			points[0] = x1;
			points[1] = y1;
			points[2] = x2;
			points[3] = y2;
		}

		// The app is closed as the device closes it: its other threads (the save is written on
		// one) get a moment to finish first.
		private static void Close()
		{
			Console.Out.Flush();
			System.Threading.Thread.Sleep(200);
			System.Environment.Exit(0);
		}
	}
}

namespace Sce.PlayStation.HighLevel.UI
{
	// Stand-in for the PlayStation Mobile SDK's UI toolkit: this project only starts it.
	public static class UISystem
	{
		public static void Initialize(Sce.PlayStation.Core.Graphics.GraphicsContext graphics)
		{
		}
	}
}
