/*
 * Returns Android Java objects: either the current Unity player activity or a static field read
 * from any named Java class.
 */
using UnityEngine;


public class AndroidActivity
{
    public static AndroidJavaObject Current()
    {
        // Off Android no Java bridge is used and null is returned, so callers must handle null.
        if (Application.platform == RuntimePlatform.Android) 
        {
			AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return classPlayer.GetStatic<AndroidJavaObject>("currentActivity");    
        }

        return null;
    }

	/// <summary>
	/// Reads the static field named activity_name from the class package_name.
	/// </summary>
	public static AndroidJavaObject GetActivity(string package_name, string activity_name )
	{
		AndroidJavaClass activity = new AndroidJavaClass(package_name);
		return activity.GetStatic<AndroidJavaObject>(activity_name);
	}
}
