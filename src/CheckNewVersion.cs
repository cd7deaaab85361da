/*
 * Startup scene that first checks the Android environment, then compares the build's version
 * number with one downloaded from the server. It either moves on to scene 1 or offers the new
 * package for download. Start returns early on the two fatal environment codes, so the check never
 * begins; the warning code only colours the message and carries on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CheckNewVersion : MonoBehaviour {

	public Text label;
	public Text InfoLabel;
	/// <summary>
	/// Stored in hundredths: 101 displays as 1.01, and a server value of 102 counts as newer and
	/// displays as 1.02.
	/// </summary>
	public int current_version = 101;
	// Use this for initialization

	void Awake (){

		if ( VFSDKManager.manager == null)
		{
			GameObject obj=new GameObject("VFSDKManager");
			obj.AddComponent<VFSDKManager>();
		}
		
	}

	void Start () {
		if (Application.platform == RuntimePlatform.Android) {
				int ret = PluginManager.CheckSDKENV ();
				switch (ret) {
				case -1:
						InfoLabel.text = "错误：最低可运行Android版本为4.3";
						InfoLabel.color = new Color (1, 0, 0);
						return;
				case -2:
						InfoLabel.text = "错误：不支持Android 4的ART模式";
						InfoLabel.color = new Color (1, 0, 0);
						return;
				case -3:
						InfoLabel.text = "警告：您的内存可能不足以流畅运行";
						InfoLabel.color = new Color (1, 1, 0);
						break;
				}
				

			}

		StartCoroutine (CheckNewVersion_ ());

		Go.to (label, 1f, new GoTweenConfig().colorProp ("color",new Color(0,0,0,1) ).setIterations(-1, GoLoopType.PingPong));
		
	}


	IEnumerator CheckNewVersion_ ()
	{
		yield return new WaitForSeconds (2);
		label.text = "正在检测更新";
		WWW www = new WWW("https://www.cinema-portal.example/version.info");
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			int r;
			if(int.TryParse(www.text,out r))
			{
				if(current_version>=r)
				{
					Debug.Log(r + " - "+ current_version);
					Application.LoadLevelAsync(1);
				}
				else
				{
					label.text = "存在新版:"+r/100f+"，点击屏幕下载，按back继续";
					bAction=true;
				}
			}
			else
			{
				label.text="检测自动更新失败";
				// The 3-second tween on this object serves only as a timer; scene 1 is loaded
				// anyway once it ends.
				Go.to(this,3f,new GoTweenConfig().onComplete(
					new System.Action<AbstractGoTween>(
					(AbstractGoTween a)=>{Application.LoadLevelAsync(1);})));
			}
		}
		else
		{
			label.text="检测自动更新失败";
			Go.to(this,3f,new GoTweenConfig().onComplete(
				new System.Action<AbstractGoTween>(
				(AbstractGoTween a)=>{Application.LoadLevelAsync(1);})));
		}
	}

	
	// Update is called once per frame
	public bool bAction;
	/// <summary>
	/// Acts only after a newer version was found: Escape loads scene 1, and a tap on Android starts
	/// the download and quits.
	/// </summary>
	void Update () {
		if(bAction)
		{
					if(Input.GetKeyDown(KeyCode.Escape)){
						Application.LoadLevelAsync(1);
					}
					if(Input.GetMouseButtonDown(0) && Application.platform==RuntimePlatform.Android){
						RunApp.DownLoad("https://www.cinema-portal.example/WelmeBexCinema.apk");
						Application.Quit();
					}
		}
	}
}
