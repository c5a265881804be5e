// Stand-in for the PlayStation Mobile SDK: Sce.PlayStation.Core.Audio. No sound is played: each
// play, pause, resume or stop is written as a line to standard output, naming its file. A track
// keeps the length of its MP3 file, so a player that does not loop stops once it has run that long.
using System;
using System.Diagnostics;
using NLayer;
using Sce.PlayStation.Core.Environment;

namespace Sce.PlayStation.Core.Audio
{
	public enum BgmStatus
	{
		Stopped,
		Playing,
		Paused
	}

	public class Bgm : IDisposable
	{
		internal readonly string FileName;

		internal readonly TimeSpan Length;

		public Bgm(string fileName)
		{
			FileName = fileName;
			using (MpegFile track = new MpegFile(ShippedFile.Path(fileName)))
			{
				Length = track.Duration;
			}
		}

		public BgmPlayer CreatePlayer()
		{
			return new BgmPlayer(this);
		}

		public void Dispose()
		{
		}
	}

	public class BgmPlayer : IDisposable
	{
		private readonly Bgm bgm;

		/// <summary>How long the track has played since Play, pauses left out.</summary>
		private readonly Stopwatch played = new Stopwatch();

		private BgmStatus status = BgmStatus.Stopped;

		public bool Loop { get; set; }

		public float Volume { get; set; }

		internal BgmPlayer(Bgm bgm)
		{
			this.bgm = bgm;
		}

		public BgmStatus Status
		{
			get
			{
				if (status == BgmStatus.Playing && !Loop && played.Elapsed >= bgm.Length)
				{
					status = BgmStatus.Stopped;
				}
				return status;
			}
		}

		public void Play()
		{
			Set(BgmStatus.Playing, "play");
			played.Restart();
		}

		public void Stop()
		{
			Set(BgmStatus.Stopped, "stop");
			played.Reset();
		}

		public void Pause()
		{
			Set(BgmStatus.Paused, "pause");
			played.Stop();
		}

		public void Resume()
		{
			Set(BgmStatus.Playing, "resume");
			played.Start();
		}

		public void Dispose()
		{
			status = BgmStatus.Stopped;
			played.Reset();
		}

		private void Set(BgmStatus next, string what)
		{
			status = next;
			Console.WriteLine(what + " " + bgm.FileName);
		}
	}

	public class Sound : IDisposable
	{
		internal readonly string FileName;

		public Sound(string fileName)
		{
			ShippedFile.Read(fileName);
			FileName = fileName;
		}

		public SoundPlayer CreatePlayer()
		{
			return new SoundPlayer(FileName);
		}

		public void Dispose()
		{
		}
	}

	public class SoundPlayer : IDisposable
	{
		private readonly string fileName;

		internal SoundPlayer(string fileName)
		{
			this.fileName = fileName;
		}

		public void Play()
		{
			Console.WriteLine("play " + fileName);
		}

		public void Dispose()
		{
		}
	}
}
