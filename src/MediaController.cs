/*
 * Connects the menu, the screen and the movie player. On Android, Start initialises the player
 * with a 960x540 texture. OnPlay stores the config, starts playback and waits for the player's
 * material to build a VFScreen. The MPOnPrepared and MPOnVideoSizeChanged handlers apply the start
 * time and resize the screen; the player's SendMessage reaches them only when both components
 * share a GameObject. Update opens and closes the menu from input and removes the cover after
 * playback passes 2000 ms.
 */
using UnityEngine;
using System.Collections;

public class MediaConfig
{
	public VFScreen.ScreenType screenType;
	public string url;
	public int start_time=0;
	public string timed_text_path;
}

public class MediaController : MonoBehaviour
{
	public JFMoviePlayer player;
	public VFCamera vfcamera;
	public CinemaManager cm;
	public ControlPanel cp;
	protected VFScreen screen;
	protected MediaConfig mconfig;
	public GameObject shadow;//cover

	/// <summary>
	/// Set in Awake, so the last MediaController to wake is the one kept.
	/// </summary>
	public static MediaController instance=null;//a easy way

	void Awake()
	{
		instance=this;
	}
	public void OnPlay(MediaConfig config)
	{
		gameObject.SetActive (true);
		mconfig = config;
		Debug.Log ("OnPlay:" + mconfig.screenType);
		player.Play (config.url, false);
		StartCoroutine (ApplyVedioTexture ());
	}

	/// <summary>
	/// Play starts the player asynchronously, so the seek to the start time waits until it is prepared.
	/// </summary>
	void MPOnPrepared(string str)
	{
		// start_time is in milliseconds; 0 means play from the start, and a time not below the
		// duration is ignored.
		if (mconfig.start_time != 0 && mconfig.start_time < player.Duration ())
			player.Seek (mconfig.start_time);
	}

	public void OnPause()
	{
		player.Pause ();
	}

	public void OnResume()
	{
		player.Resume ();
	}

	/// <summary>
	/// Shows the cover again; Update removes it once a later playback passes 2000 ms.
	/// </summary>
	public void OnStop()
	{
		player.Stop ();
		shadow.SetActive (true);
		cm.slpj.enabled = false;
	}

	public int OnGetDuration()
	{
		return player.Duration ();
	}

	public int OnGetPosition()
	{
		return player.CurrentPos ();
	}

	public void OnSetVolume(float l,float r)
	{
		player.SetVolume (l, r);
	}

	public void OnForward()
	{
		player.Forward ();
	}

	public void OnBackward()
	{
		player.Backward ();
	}

	public void OnSwitchLR()
	{
		if(screen!=null)
			screen.SwitchLR ();
	}

	public bool OnGetIsAutoSeeking()
	{
		return player.IsAutoSeeking();
	}

	public bool OnGetIsPlaying()
	{
		return player.IsPlaying ();
	}

	public void OnHideMenu()
	{
		cm.HideMenu (cp.gameObject, null,false);
	}

	public void OnSeek(int pos)
	{
		player.Seek (pos);
	}

	public LRSwitch.eye_states GetEyeStates()
	{
		if (screen != null)
			return screen.GetEyeStates ();
		// Before any screen exists, L_R is reported.
		return LRSwitch.eye_states.L_R;
	}

	/// <summary>
	/// Off Android the player is never initialised, so OnPlay's playback and screen setup keep
	/// waiting.
	/// </summary>
	void Start()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		//check platform
		JFMoviePlayer.PlayerSetting setting = new JFMoviePlayer.PlayerSetting () {
			out_TextureSize=new Vector2( 960,540)
		}; 
		player.InitPlayer (setting);
	}

	/// <summary>
	/// The screen is created once and reused by later OnPlay calls; its type is switched before the
	/// material is attached.
	/// </summary>
	IEnumerator ApplyVedioTexture()
	{
		while (player.VedioMaterial == null)
			yield return 0;
		//CreateScreen
		if (screen == null)
			screen=gameObject.AddComponent<VFScreen>();
		screen.vfcam = vfcamera;
		screen.Switch (mconfig.screenType);
		screen.Attach(player.VedioMaterial);
	}

	void MPOnVideoSizeChanged(string str)
	{
		// The material's texture may have been replaced on resize, so it is attached again;
		// "1920-1080" resizes the screen to 1920 x 1080.
		screen.Attach (player.VedioMaterial);
		string[] ws = str.Split (new char[]{'-'});
		screen.Resize (int.Parse (ws [0]), int.Parse (ws [1]));
	}

	void Update()
	{
		if (Input.GetMouseButtonDown (0) || Input.GetKeyDown(KeyCode.F3)) {
			//if not show up, set it...
			if(!cp.gameObject.activeSelf)
				cm.ShowMenu(cp.gameObject,null);
		}
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown(KeyCode.F4)) {
			//if is active...
			if(cp.gameObject.activeSelf)
				cm.HideMenu(cp.gameObject,null,false);
		}
		if(OnGetIsPlaying() && shadow.activeSelf && OnGetPosition()>2000)
		{
			shadow.SetActive(false);
			cm.slpj.enabled=true;
		}
	}
}
