// Stand-in for com.unity3d.player.UnityPlayer: only the running activity.
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}
