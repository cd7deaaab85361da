// Stand-in for the jf.media player that MediaPlayerFactory.GetFitPlayer gives: plays a file by the clock, from its MP4 header, with events from its own thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

namespace jf.media
{
	public class JFMediaPlayer
	{
		private class Cue
		{
			public long start;
			public long end;
			public string text;
		}

		private readonly object sync = new object();
		private readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
		private readonly Queue<string[]> pending = new Queue<string[]>();
		private AndroidJavaProxy listener;
		private int session;      // counts Play calls; the thread of an older one stops
		private bool opened;
		private bool playing;
		private bool finished;
		private bool released;
		private long basePos;     // ms where the clock last started
		private int duration;     // ms
		private List<Cue> cues = new List<Cue>();

		public void SetMediaPlayerListener(AndroidJavaProxy listener)
		{
			lock (sync)
				this.listener = listener;
		}

		/// <summary>Reads the header, then sends "On Prepared" and "Video Size Changed" and starts the clock on the player's thread; "URL can not open" if the file can't be read.</summary>
		public void Play(string url, JFSurface surface, android.app.Activity activity)
		{
			int d = 0, w = 0, h = 0;
			string path = LocalPath(url);
			bool ok = path != null && ReadHeader(path, out d, out w, out h);
			int mySession;
			lock (sync)
			{
				mySession = ++session;
				opened = ok;
				playing = finished = released = false;
				basePos = 0;
				clock.Reset();
				duration = ok ? d : 0;
				cues = ok ? LoadSrt(Path.ChangeExtension(path, ".srt")) : new List<Cue>();
				pending.Clear();
			}
			Thread t = new Thread(() => Run(mySession, url, ok, w, h));
			t.IsBackground = true;
			t.Name = "JFMediaPlayer";
			t.Start();
		}

		private void Run(int mySession, string url, bool ok, int w, int h)
		{
			if (!ok)
			{
				Send(mySession, "URL can not open", url);
				return;
			}
			Send(mySession, "On Prepared", "");
			if (w > 0 && h > 0)
				Send(mySession, "Video Size Changed", w + "-" + h);
			lock (sync)
			{
				if (session != mySession || released)
					return;
				playing = true;
				clock.Restart();
			}
			while (true)
			{
				List<string[]> events = new List<string[]>();
				lock (sync)
				{
					if (session != mySession || released)
						return;
					events.AddRange(pending);
					pending.Clear();
					if (playing && Position() >= duration)
					{
						Halt();
						if (!finished)
						{
							finished = true;
							events.Add(new string[] { "Playback Finished", "" });
						}
					}
				}
				foreach (string[] e in events)
					Send(mySession, e[0], e[1]);
				Thread.Sleep(10);
			}
		}

		private void Send(int mySession, string info, string extra)
		{
			AndroidJavaProxy l;
			lock (sync)
			{
				if (session != mySession || released)
					return;
				l = listener;
			}
			if (l == null)
				return;
			try
			{
				l.Invoke("OnPlayerEvent", new object[] { info, extra });
			}
			catch (Exception e)
			{
				Console.WriteLine("JFMediaPlayer: OnPlayerEvent(" + info + "): " + e);
			}
		}

		// Call with sync held.
		private long Position()
		{
			return Math.Min(basePos + clock.ElapsedMilliseconds, duration);
		}

		// Call with sync held.
		private void Halt()
		{
			basePos = Position();
			clock.Reset();
			playing = false;
		}

		public void Pause()
		{
			lock (sync)
				Halt();
		}

		public void Resume()
		{
			lock (sync)
			{
				if (!opened || released || playing)
					return;
				playing = true;
				clock.Restart();
			}
		}

		/// <summary>Moves the clock (clamped to 0..duration), keeps playing or paused, and sends "Seek Compelte".</summary>
		public void Seek(int ms)
		{
			lock (sync)
			{
				if (!opened || released)
					return;
				basePos = Math.Max(0, Math.Min(ms, duration));
				if (playing)
					clock.Restart();
				else
					clock.Reset();
				if (basePos < duration)
					finished = false;
				pending.Enqueue(new string[] { "Seek Compelte", "" });
			}
		}

		public void Stop()
		{
			lock (sync)
				Halt();
		}

		public void Release()
		{
			lock (sync)
			{
				Halt();
				released = true;
			}
		}

		public bool IsPlaying()
		{
			lock (sync)
				return playing;
		}

		public int CurrentPos()
		{
			lock (sync)
				return (int)Position();
		}

		public int Duration()
		{
			lock (sync)
				return duration;
		}

		/// <summary>The .srt cue at the present time, else "".</summary>
		public string UpdateTimedText()
		{
			lock (sync)
			{
				long pos = Position();
				foreach (Cue c in cues)
				{
					if (c.start <= pos && pos < c.end)
						return c.text;
				}
				return "";
			}
		}

		public void SetVolume(float leftVolume, float rightVolume)
		{
			// No sound is played.
		}

		private static string LocalPath(string url)
		{
			if (url == null)
				return null;
			if (url.StartsWith("file://"))
				return url.Substring(7);
			return url.Contains("://") ? null : url;
		}

		/// <summary>Duration from moov/mvhd; frame size from the first moov/trak/tkhd with a non-zero size. False without mvhd.</summary>
		private static bool ReadHeader(string path, out int durationMs, out int width, out int height)
		{
			durationMs = width = height = 0;
			try
			{
				using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					long moov, moovEnd, box, boxEnd;
					if (!FindBox(f, 0, f.Length, "moov", out moov, out moovEnd) || !FindBox(f, moov, moovEnd, "mvhd", out box, out boxEnd))
						return false;
					f.Position = box;
					int version = f.ReadByte();
					if (boxEnd - box < (version == 1 ? 32 : 20))
						return false;
					f.Position += version == 1 ? 19 : 11;    // flags, creation and modification times
					ulong timescale = ReadUInt(f, 4);
					ulong units = ReadUInt(f, version == 1 ? 8 : 4);
					if (timescale == 0)
						return false;
					durationMs = (int)Math.Min(int.MaxValue, units * 1000.0 / timescale);

					long pos = moov;
					string type;
					while (NextBox(f, ref pos, moovEnd, out type, out box, out boxEnd))
					{
						long tkhd, tkhdEnd;
						if (type != "trak" || !FindBox(f, box, boxEnd, "tkhd", out tkhd, out tkhdEnd))
							continue;
						f.Position = tkhd;
						version = f.ReadByte();
						// flags, times, track id, reserved, duration; then reserved, layer, group, volume, reserved, matrix
						f.Position += (version == 1 ? 35 : 23) + 52;
						if (f.Position + 8 > tkhdEnd)
							continue;
						int w = (int)(ReadUInt(f, 4) >> 16);
						int h = (int)(ReadUInt(f, 4) >> 16);
						if (w > 0 && h > 0)
						{
							width = w;
							height = h;
							break;
						}
					}
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool FindBox(Stream f, long from, long to, string name, out long start, out long end)
		{
			long pos = from;
			string type;
			while (NextBox(f, ref pos, to, out type, out start, out end))
			{
				if (type == name)
					return true;
			}
			return false;
		}

		// The box at pos (before end): its type and content range; pos moves past it.
		private static bool NextBox(Stream f, ref long pos, long end, out string type, out long start, out long boxEnd)
		{
			type = null;
			start = boxEnd = 0;
			if (pos + 8 > end)
				return false;
			f.Position = pos;
			long size = (long)ReadUInt(f, 4);
			type = "" + (char)f.ReadByte() + (char)f.ReadByte() + (char)f.ReadByte() + (char)f.ReadByte();
			long header = 8;
			if (size == 1)
			{
				size = (long)ReadUInt(f, 8);
				header = 16;
			}
			else if (size == 0)
				size = end - pos;
			if (size < header || pos + size > end)
				return false;
			start = pos + header;
			boxEnd = pos + size;
			pos = boxEnd;
			return true;
		}

		// Big-endian.
		private static ulong ReadUInt(Stream f, int bytes)
		{
			ulong v = 0;
			for (int i = 0; i < bytes; i++)
			{
				int b = f.ReadByte();
				if (b < 0)
					throw new EndOfStreamException();
				v = (v << 8) | (uint)b;
			}
			return v;
		}

		// Standard SRT: index, "00:00:01,000 --> 00:00:02,500", text lines, blank line.
		private static List<Cue> LoadSrt(string path)
		{
			List<Cue> list = new List<Cue>();
			if (!System.IO.File.Exists(path))
				return list;
			try
			{
				string[] lines = System.IO.File.ReadAllLines(path);
				for (int i = 0; i < lines.Length; i++)
				{
					string[] times = lines[i].Split(new string[] { "-->" }, StringSplitOptions.None);
					long start, end;
					if (times.Length != 2 || !ParseTime(times[0], out start) || !ParseTime(times[1], out end))
						continue;
					List<string> text = new List<string>();
					while (i + 1 < lines.Length && lines[i + 1].Trim() != "")
						text.Add(lines[++i]);
					list.Add(new Cue { start = start, end = end, text = string.Join("\n", text) });
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("JFMediaPlayer: can't read " + path + ": " + e.Message);
			}
			return list;
		}

		// "01:02:03,450" gives 3723450.
		private static bool ParseTime(string s, out long ms)
		{
			ms = 0;
			string[] p = s.Trim().Split(' ')[0].Split(':', ',', '.');
			int h, m, sec, milli;
			if (p.Length != 4 || !int.TryParse(p[0], out h) || !int.TryParse(p[1], out m) || !int.TryParse(p[2], out sec) || !int.TryParse(p[3], out milli))
				return false;
			ms = ((h * 60L + m) * 60 + sec) * 1000 + milli;
			return true;
		}
	}
}
