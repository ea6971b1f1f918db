// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Audio): sounds and songs need
// their file, and play nothing.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public enum BgmStatus
	{
		Stopped,
		Playing,
		Paused
	}

	public class Sound : IDisposable
	{
		public Sound(string filename)
		{
			if (!File.Exists(filename))
				throw new FileNotFoundException(filename);
		}

		public SoundPlayer CreatePlayer()
		{
			return new SoundPlayer();
		}

		public void Dispose()
		{
		}
	}

	public class SoundPlayer : IDisposable
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Dispose()
		{
		}
	}

	public class Bgm : IDisposable
	{
		public Bgm(string filename)
		{
			if (!File.Exists(filename))
				throw new FileNotFoundException(filename);
		}

		public BgmPlayer CreatePlayer()
		{
			return new BgmPlayer();
		}

		public void Dispose()
		{
		}
	}

	public class BgmPlayer : IDisposable
	{
		public bool Loop { get; set; }
		/// <summary>
		/// Volume and Loop are only stored; in the SDK they set the music's loudness and whether it
		/// restarts at its end.
		/// </summary>
		public float Volume { get; set; }
		public BgmStatus Status { get; private set; }

		public void Play()
		{
			Status = BgmStatus.Playing;
		}

		public void Stop()
		{
			Status = BgmStatus.Stopped;
		}

		public void Dispose()
		{
		}
	}
}
