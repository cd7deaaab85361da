using UnityEngine;

/// <summary>
/// Small helpers over the Android activity: storage paths, runs on the UI thread, full screen and
/// screen lock.
/// </summary>
public class AndroidUtility
{
	// android.view.WindowManager.LayoutParams flags
	public const int FLAG_KEEP_SCREEN_ON = 128;
	public const int FLAG_FULLSCREEN = 1024;

	/// <summary>
	/// The folders to scan for videos: the external storage, e.g. /sdcard.
	/// </summary>
	public static string[] GetStoragePath()
	{
		AndroidJavaClass env = new AndroidJavaClass("android.os.Environment");
		AndroidJavaObject dir = env.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
		return new string[] { dir.Call<string>("getPath") };
	}

	/// <summary>
	/// Queues the runnable on the activity's UI thread; without an activity nothing runs.
	/// </summary>
	public static void RunOnUIThread(AndroidJavaRunnable runnable)
	{
		AndroidJavaObject activity = AndroidActivity.Current();
		if (activity == null)
			return;
		activity.Call("runOnUiThread", runnable);
	}

	public static void FullScreenOn()
	{
		SetWindowFlags("addFlags", FLAG_FULLSCREEN);
	}

	public static void FullScreenOff()
	{
		SetWindowFlags("clearFlags", FLAG_FULLSCREEN);
	}

	public static void DisableScreenLock()
	{
		SetWindowFlags("addFlags", FLAG_KEEP_SCREEN_ON);
	}

	/// <summary>
	/// The window may only be changed on the UI thread, so the call is queued there.
	/// </summary>
	protected static void SetWindowFlags(string method, int flags)
	{
		RunOnUIThread(
			()=>{
				AndroidJavaObject window = AndroidActivity.Current().Call<AndroidJavaObject>("getWindow");
				window.Call(method, flags);
			}
		);
	}
}
