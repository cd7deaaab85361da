/*
 * Static helpers that start Android activities through JNI: one launches an installed app by
 * package name with string extras, the other opens a URL with a VIEW intent.
 */
using UnityEngine;

public class RunApp : MonoBehaviour
{
	//启动app
	public static void RunApplication(string packagename, params System.Collections.Generic.KeyValuePair<string,string>[] pars)
	{
		var jo = AndroidActivity.Current();
		var pj = jo.Call<AndroidJavaObject>("getPackageManager");
		var ui = pj.Call<AndroidJavaObject>("getLaunchIntentForPackage",packagename);
		
		// If the package has no launch intent, nothing is started.
		if( ui == null)
		return;
		
		foreach(var p in pars)
		ui.Call<AndroidJavaObject>("putExtra",p.Key,p.Value);
		
		jo.Call("startActivity",ui);
	}
	
	public static void DownLoad(string url)
	{
		var intent = new AndroidJavaObject("android.content.Intent");
		var ujo = new AndroidJavaClass("android.net.Uri");
		var jo = AndroidActivity.Current();
		intent.Call<AndroidJavaObject>("setAction","android.intent.action.VIEW");
		intent.Call<AndroidJavaObject>("setData",ujo.CallStatic<AndroidJavaObject>("parse",url));
		jo.Call("startActivity",intent);
	}
}
