// Stand-in for android.app.Activity: one UI thread for runOnUiThread, a window, the package manager and startActivity.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace android.app
{
	public class Activity
	{
		private static readonly BlockingCollection<AndroidJavaRunnable> uiQueue = new BlockingCollection<AndroidJavaRunnable>();
		private static readonly Thread uiThread;

		private readonly android.view.Window window = new android.view.Window();
		private readonly android.content.pm.PackageManager packageManager = new android.content.pm.PackageManager();

		static Activity()
		{
			uiThread = new Thread(RunUiLoop) { IsBackground = true, Name = "Android UI thread" };
			uiThread.Start();
		}

		private static void RunUiLoop()
		{
			foreach (AndroidJavaRunnable action in uiQueue.GetConsumingEnumerable())
				Run(action);
		}

		private static void Run(AndroidJavaRunnable action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				// A throwing runnable is only printed here; on Android it would end the app.
				Console.WriteLine("runOnUiThread: exception in runnable: " + e);
			}
		}

		/// <summary>Runs the action on the UI thread: at once when called there, else queued.</summary>
		public void runOnUiThread(AndroidJavaRunnable action)
		{
			if (Thread.CurrentThread == uiThread)
				Run(action);
			else
				uiQueue.Add(action);
		}

		public android.view.Window getWindow()
		{
			return window;
		}

		public android.content.pm.PackageManager getPackageManager()
		{
			return packageManager;
		}

		public void startActivity(android.content.Intent intent)
		{
			// Only prints the intent, unlike Android, which starts that activity.
			Console.WriteLine("startActivity: " + intent);
		}
	}
}
