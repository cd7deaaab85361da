using UnityEngine;

/// <summary>
/// Android-only startup that plays a fixed file as left-right 3D once the lights dim.
/// </summary>
public class Test : MonoBehaviour {

	public CinemaManager m;
	public MediaController mc;
	// Use this for initialization
	void Start () {
		
		if(Application.platform == RuntimePlatform.Android)
			m.HideMenu( mc.cp.gameObject, new CinemaManager.OnLightDownFinished( Play ), false );
	}
	
	void Play()
	{
		MediaConfig config = new MediaConfig();
		
		config.screenType = VFScreen.ScreenType.PlaneLR3D;
		config.url = "/sdcard/test.mp4";
		
		mc.OnPlay(config);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
