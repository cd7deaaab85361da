// Stand-in for android.content.pm.PackageManager: the installed apps are the setting ANDROID_INSTALLED_APPS (package names, comma separated).
using System;

namespace android.content.pm
{
	public class PackageManager
	{
		/// <summary>A launch intent for an installed package, else null.</summary>
		public android.content.Intent getLaunchIntentForPackage(string packageName)
		{
			string installed = System.Environment.GetEnvironmentVariable("ANDROID_INSTALLED_APPS") ?? "";
			foreach (string name in installed.Split(','))
			{
				if (name.Trim() == packageName)
					return new android.content.Intent("android.intent.action.MAIN", packageName);
			}
			return null;
		}
	}
}
