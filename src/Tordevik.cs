/*
 * Top-level state machine for the cinema scene. It prepares storage folders on Android, applies
 * the saved glasses settings, and moves between the main menu, the local list, the play-info panel
 * and playback. Each To method checks the current state and throws on a disallowed source. It then
 * starts the current panel's quit animation with a callback that enters the next panel. The new
 * state is set at once, not after the animation finishes.
 */
using UnityEngine;
using System.IO;

public class Tordevik : MonoBehaviour {
	public static Tordevik instance;
	public CinemaManager cm;
	public MediaController mc;
	public VFCamera vfcam;
	public Menu main_menu;
	public Local local;
	public PlayInfo playinfo;

	public GameObject CinemaObect;

	public enum States{
		Any,
		Menu,
		Local,
		OnLine,
		PlayInfo,
		Playing
	}

	[HideInInspector]
	public States state;
	void Awake ()
	{
		instance = this;
		if (Application.platform==RuntimePlatform.Android) {
						if (!Directory.Exists ("/sdcard/DemoStudio")) {
								Directory.CreateDirectory ("/sdcard/DemoStudio");
						}
						
						if (!Directory.Exists ("/sdcard/DemoStudio/DemoCinema")) {
								Directory.CreateDirectory ("/sdcard/DemoStudio/DemoCinema");
						}
						
						if (!Directory.Exists ("/sdcard/DemoStudio/DemoCinema/Thumbnails")) {
								Directory.CreateDirectory ("/sdcard/DemoStudio/DemoCinema/Thumbnails");
						}
						
						// If the folder still could not be created, the app quits.
						if (!Directory.Exists ("/sdcard/DemoStudio/DemoCinema/Thumbnails")) {
								Application.Quit ();
						}
						


				}

		// A glass_type value matching none of the strings below leaves the camera's own glass_type
		// and fov untouched.
		string gt = PlayerPrefs.GetString ("glass_type");
		string gp = PlayerPrefs.GetString ("graphic_type");
		vfcam.useLowRes = gp != "Quality";

		if (gt == "AntVR" || string.IsNullOrEmpty(gt)) {
			vfcam.glass_type = VFGlassType.VFGlasses.AntVR;
			vfcam.fov = 75;
		}
		
		if (gt == "Glasso") {
			vfcam.glass_type = VFGlassType.VFGlasses.Glasoo;
			vfcam.fov = 80;
		}
		
		if (gt == "Cardboard") {
			vfcam.glass_type = VFGlassType.VFGlasses.Cardboard;
			vfcam.fov = 90;
		}
		
		if (gt == "DreamVR") {
			vfcam.glass_type = VFGlassType.VFGlasses.DreamVR;
			vfcam.fov = 85;
		}
		if (gt == "DepthVR") {
			vfcam.glass_type = VFGlassType.VFGlasses.DepthVR;
			vfcam.fov = 90;
		}
		if (gt == "PlayGlass") {
			vfcam.glass_type = VFGlassType.VFGlasses.PlayGlass;
			vfcam.fov = 66;
		}
		if (gt == "LingVR") {
			vfcam.glass_type = VFGlassType.VFGlasses.LingVR;
			vfcam.fov = 80;
		}
		if (gt == "UCglass") {
			vfcam.glass_type = VFGlassType.VFGlasses.UCglass;
			vfcam.fov = 100;
		}
		if (gt == "other") {
			vfcam.glass_type = VFGlassType.VFGlasses.None;
			vfcam.fov = 65;
		}
	}
	
	void Start () {
		// state starts as Any, its default, so this first ToMenu enters the menu with no quit
		// animation.
		ToMenu ();
	}

	public void ToMenu ()
	{
		if (state != States.Local && state!=States.OnLine&& state!=States.Any)
						throw new System.Exception ("To Menu In Wrong State:" + state);
		if (state == States.Any) {
						main_menu.OnEnter(null);
						}
		if (state == States.Local || state == States.OnLine)
						local.OnQuit (new VFCinemaUIBase.UICallbackFn (() => {
								main_menu.OnEnter (null);
						}));
		state = States.Menu;
	}

	public void ToLocal(){
		if (state != States.Menu && state != States.Playing && state != States.PlayInfo)
			throw new System.Exception("To Local In Wrong State:" + state);
		if (state == States.Menu)
			main_menu.OnQuit (new VFCinemaUIBase.UICallbackFn (()=>{
			local.OnEnter(null);
		}));
		if (state == States.PlayInfo)
			playinfo.OnQuit (new VFCinemaUIBase.UICallbackFn (()=>{
			local.OnEnter(null);
		}));
		// Leaving playback stops the media and hides the controller and its control panel
		// directly, with no quit animation.
		if (state == States.Playing) {
			mc.OnStop ();
			mc.cp.gameObject.SetActive(false);
			mc.gameObject.SetActive(false);
			local.OnEnter(null);
		}





		state = States.Local;
	}

	/// <summary>
	/// Follows the same paths as ToLocal and also opens the local panel; only the stored state
	/// differs.
	/// </summary>
	public void ToOnline(){
				if (state != States.Menu && state != States.Playing && state != States.PlayInfo)
						throw new System.Exception ("To Local In Wrong State:" + state);
		if (state == States.Menu)
						main_menu.OnQuit (new VFCinemaUIBase.UICallbackFn (() => {
								local.OnEnter (null);
						}));
		if (state == States.PlayInfo)
						playinfo.OnQuit (new VFCinemaUIBase.UICallbackFn (() => {
								local.OnEnter (null);
						}));
		if (state == States.Playing) {
						mc.OnStop ();
			mc.cp.gameObject.SetActive(false);
			mc.gameObject.SetActive(false);
						local.OnEnter (null);
				}
				
				
				state = States.OnLine;
	}



	public void ToPlayInfo(){
				if (state != States.Local)
						throw new System.Exception ("To PlayInfo In Wrong State:" + state);
		
				local.OnQuit (new VFCinemaUIBase.UICallbackFn (()=>{
						playinfo.OnEnter(null);
				}));

		state = States.PlayInfo;
	}

	/// <summary>
	/// Order: play-info quits, then a forced dark switch hides the control panel, and only after
	/// that fade is the MediaConfig built and playback started.
	/// </summary>
	public void ToPlay (){
		if (state != States.PlayInfo)
			throw new System.Exception("To Playing In Wrong State:" + state);
		
		playinfo.OnQuit (new VFCinemaUIBase.UICallbackFn (()=>{
			
			cm.HideMenu(mc.cp.gameObject,()=>{
				MediaConfig cfg = new MediaConfig();
				// The "type" and "url" entries are read when the fade finishes, not when ToPlay
				// was called.
				cfg.screenType = (VFScreen.ScreenType)MasterDB.get.data["type"];
				cfg.url = (string)MasterDB.get.data["url"];
				mc.OnPlay(cfg);

			},true);
			
			
		}));
		state = States.Playing;
	}
	
	/// <summary>
	/// F2, joystick button 2 or the Menu key toggles the whole cinema object on and off.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown (KeyCode.F2) || Input.GetKeyDown (KeyCode.Joystick1Button2) || Input.GetKeyDown (KeyCode.Menu)) {

						if (CinemaObect.activeSelf)
								CinemaObect.SetActive (false);
						else
								CinemaObect.SetActive (true);
				}
	}
}
