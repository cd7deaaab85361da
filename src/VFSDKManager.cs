using UnityEngine;
//sdk main entry
public class VFSDKManager:MonoBehaviour
{	
	public static VFSDKManager manager = null;

	void Awake ()
	{
		if (manager != null) {
			DestroyImmediate (this.gameObject);
			return;
		}
		manager = this;
		
		DontDestroyOnLoad (this);
		
		#if UNITY_ANDROID && !UNITY_EDITOR
        if (Application.platform == RuntimePlatform.Android) 
        {
            AndroidJavaClass sdk = new AndroidJavaClass("jf.sdk.util.SDKUtil");
            sdk.CallStatic("Init",AndroidActivity.Current());
			PluginManager.Plugin20RegisterPlugin();            
			AndroidUtility.FullScreenOn();
			AndroidUtility.DisableScreenLock();
        }
		#endif
	}
	void OnApplicationPause (bool pauseStatus)
	{
		if (Application.platform == RuntimePlatform.Android) {
			if (pauseStatus) {
				AndroidUtility.FullScreenOff();
			} else {
				AndroidUtility.FullScreenOn();
				AndroidUtility.DisableScreenLock();
			}
			
        }
	}
}
