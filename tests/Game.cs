using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// The games share the device's save folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonsterHotel.Tests
{
	/// <summary>
	/// The game run as a user runs it: touches on its standard input, the screen read from its standard output.
	/// </summary>
	public sealed class Game : IDisposable
	{
		public const string SaveFile = "/Documents/lantalorMonsterHotelSave.dat";

		private readonly Process process;
		private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

		public readonly List<string> Output = new List<string>();

		/// <summary>
		/// Starts the game, with the save holding these "key:value" lines, and waits for its menu.
		/// </summary>
		public static Game StartAtMenu(params string[] save)
		{
			// The temporary file goes too, so each game starts from this save alone.
			File.Delete(SaveFile);
			File.Delete("/Documents/lantalorMonsterHotelTemp.dat");
			if (save.Length > 0)
				File.WriteAllBytes(SaveFile, Encoding.Unicode.GetBytes(string.Join("\n", save) + "\n"));
			return Restart();
		}

		/// <summary>
		/// Starts the game on the save as it is, and waits for its menu.
		/// </summary>
		public static Game Restart()
		{
			Game game = new Game();
			// The menu must be up once 220 frames have passed, or the assert fails.
			game.Wait(220);
			Assert.Equal("MenuState", game.Screen().State);
			return game;
		}

		public static string Save()
		{
			// An empty string when the game has written no save.
			return File.Exists(SaveFile) ? Encoding.Unicode.GetString(File.ReadAllBytes(SaveFile)) : "";
		}

		private Game()
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MonsterHotel.dll"));
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			process = Process.Start(info);
			// A null line ends standard output and completes the queue, which lets Close and Next
			// stop waiting. Error lines join the same queue, so Output also holds them.
			process.OutputDataReceived += (sender, e) => { if (e.Data == null) lines.CompleteAdding(); else lines.Add(e.Data); };
			process.ErrorDataReceived += (sender, e) => { if (e.Data != null) lines.Add(e.Data); };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}

		public void Send(string commands)
		{
			process.StandardInput.WriteLine(commands);
			process.StandardInput.Flush();
		}

		public void Wait(int frames)
		{
			Send("wait " + frames);
		}

		public void Tap(float x, float y)
		{
			// Invariant culture keeps a dot in the numbers on any machine; two frames pass after
			// each tap.
			Send(string.Format(CultureInfo.InvariantCulture, "touch {0} {1} 1\nwait 2", x, y));
		}

		public void Tap(Drawn item)
		{
			Tap(item.CenterX, item.CenterY);
		}

		public void Drag(float x1, float y1, float x2, float y2, int frames)
		{
			Send(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3} {4}\nwait 2", x1, y1, x2, y2, frames));
		}

		/// <summary>
		/// The screen now. A second screen, a frame later, marks where this one ends; each is followed by
		/// one frame of the given command.
		/// </summary>
		public Screen Screen(string frame = "wait 1")
		{
			// Lines printed before the first marker belong to earlier commands and are skipped.
			// The second marker closes this screen.
			Send("screen\n" + frame + "\nscreen\n" + frame);
			Screen screen = null;
			while (true)
			{
				string line = Next();
				if (line.StartsWith("screen "))
				{
					if (screen != null)
						return screen;
					screen = new Screen(line.Substring(7));
				}
				else if (screen != null && (line.StartsWith("sprite ") || line.StartsWith("label ")))
				{
					screen.Add(line);
				}
			}
		}

		/// <summary>
		/// Ends the input, as the user closes the app; returns its exit code once it has ended.
		/// </summary>
		public int Close()
		{
			process.StandardInput.Close();
			// The output is drained to its end so that Output holds every line before the exit
			// code is read.
			while (!lines.IsCompleted)
				Next();
			Assert.True(process.WaitForExit(60000));
			return process.ExitCode;
		}

		private string Next()
		{
			string line;
			// Once the queue is complete a failed take is not an error; Next then gives an empty
			// string.
			Assert.True(lines.TryTake(out line, 60000) || lines.IsCompleted, "the game said nothing for a minute");
			if (line != null)
				Output.Add(line);
			return line ?? "";
		}

		public void Dispose()
		{
			// A game left running by a failed test is killed.
			if (!process.HasExited)
				process.Kill();
			process.Dispose();
		}
	}

	/// <summary>
	/// A screen as the game prints it: its state and the sprites and labels drawn.
	/// </summary>
	public class Screen
	{
		public readonly string State;
		public readonly List<Drawn> Items = new List<Drawn>();

		public Screen(string state)
		{
			State = state;
		}

		public void Add(string line)
		{
			Items.Add(new Drawn(line));
		}

		public List<Drawn> Sprites(string file)
		{
			// The file matches by substring, so a short name can match several paths.
			return Items.Where(i => i.Kind == "sprite" && i.Name.Contains(file)).ToList();
		}

		public Drawn Sprite(string file)
		{
			// Null when none matches; SingleOrDefault throws when several do.
			return Sprites(file).SingleOrDefault();
		}

		public List<string> Labels()
		{
			return Items.Where(i => i.Kind == "label").Select(i => i.Name).ToList();
		}
	}

	/// <summary>
	/// One line of a screen: a sprite's texture file or a label's text, where it is and its alpha.
	/// </summary>
	public class Drawn
	{
		public readonly string Kind, Name;
		public readonly float X, Y, W, H, Alpha;
		public readonly int Tile = -1;

		public Drawn(string line)
		{
			Kind = line.Substring(0, line.IndexOf(' '));
			string rest = line.Substring(Kind.Length + 1);
			if (Kind == "label")
			{
				// A label's text is quoted and may hold spaces, so its end is the last quote; end
				// + 2 skips the quote and the space after it.
				int end = rest.LastIndexOf('"');
				Name = rest.Substring(1, end - 1);
				rest = rest.Substring(end + 2);
			}
			else
			{
				Name = rest.Substring(0, rest.IndexOf(' '));
				rest = rest.Substring(Name.Length + 1);
			}
			string[] words = rest.Split(' ');
			// A word that is not a number counts as 0. For "label "Rank 2" 390 100 1": X 390, Y
			// 100, alpha 1.
			float[] n = words.Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0).ToArray();
			X = n[0];
			Y = n[1];
			if (Kind == "label")
			{
				Alpha = n[2];
				return;
			}
			W = n[2];
			H = n[3];
			Alpha = n[4];
			// Only a tiled sprite prints a seventh word, its tile; otherwise Tile stays -1.
			if (words.Length > 6)
				Tile = (int)n[6];
		}

		/// <summary>
		/// A label has no size, so its centre is its point.
		/// </summary>
		public float CenterX { get { return X + W / 2; } }
		public float CenterY { get { return Y + H / 2; } }
	}
}
