// Stand-in for jf.media.MediaPlayerFactory: gives the clock player and writes blank thumbnails.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace jf.media
{
	public class MediaPlayerFactory
	{
		private const string ThumbnailFolder = "/sdcard/DemoStudio/DemoCinema/Thumbnails";

		// A 1x1 black PNG.
		private static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC");

		public static JFMediaPlayer GetFitPlayer(string url)
		{
			return new JFMediaPlayer();
		}

		/// <summary>E.g. /sdcard/Movies/a.mp4 gives /sdcard/DemoStudio/DemoCinema/Thumbnails/a.mp4.png.</summary>
		public static string GetThumbnalPath(string mediaPath)
		{
			return ThumbnailFolder + "/" + Path.GetFileName(mediaPath) + ".png";
		}

		/// <summary>Writes a blank thumbnail on another thread, then calls the listener's OnThumbnailUpdate(path).</summary>
		public static void CreateThumbnail(string url, AndroidJavaProxy listener)
		{
			Thread t = new Thread(() => {
				try
				{
					string path = GetThumbnalPath(url);
					System.IO.File.WriteAllBytes(path, BlankPng);
					listener.Invoke("OnThumbnailUpdate", new object[] { path });
				}
				catch (Exception e)
				{
					Console.WriteLine("CreateThumbnail(" + url + "): " + e);
				}
			});
			t.IsBackground = true;
			t.Start();
		}
	}
}
