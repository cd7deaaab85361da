// Stand-in for android.os.Environment: the external storage is $EXTERNAL_STORAGE, else /sdcard, as on a phone.
namespace android.os
{
	public class Environment
	{
		public static java.io.File getExternalStorageDirectory()
		{
			string path = System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
			return new java.io.File(string.IsNullOrEmpty(path) ? "/sdcard" : path);
		}
	}
}
