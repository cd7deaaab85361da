// Stand-in for jf.sdk.util.SDKUtil: the device check answers the setting SDK_ENV (an int, 0 = fine by default).
namespace jf.sdk.util
{
	public class SDKUtil
	{
		public static void Init(android.app.Activity activity)
		{
		}

		/// <summary>0 when the device suits; -1 Android too old, -2 ART on Android 4, -3 low memory.</summary>
		public static int CheckSDKEnv(android.app.Activity activity)
		{
			int env;
			return int.TryParse(System.Environment.GetEnvironmentVariable("SDK_ENV"), out env) ? env : 0;
		}
	}
}
