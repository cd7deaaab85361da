/*
 * Title scene that applies the saved glasses and graphics settings to the camera and fades in its
 * label. On the first click or joystick press it recentres the gyro and loads scene 3 while the
 * label pulses.
 */
using UnityEngine;

public class Entry : MonoBehaviour {

	public TextMesh label;
	[HideInInspector]
	public bool bReady;
	public AbstractGoTween absgt;
	public VFCamera vfcam;
	public bool bOEM;

	void Awake(){
		string gt = PlayerPrefs.GetString ("glass_type");
		string gp = PlayerPrefs.GetString ("graphic_type");
		// Any graphic_type other than "Quality", including none saved, selects low resolution.
		vfcam.useLowRes = gp != "Quality";

		// An empty glass_type falls into this first branch; a value matching none of the strings
		// below leaves the camera's glass_type and fov unchanged.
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
			vfcam.fov = 85;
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
		label.color = new Color (0, 0, 0, 0);
			Go.to (label, 0.5f, new GoTweenConfig().colorProp ("color", new Color(1,1,1,1)).setDelay(1).onComplete(
				new System.Action<AbstractGoTween>(
				(AbstractGoTween a)=>{bReady=true;})));
	}

	/// <summary>
	/// The loading tween loops forever, so it is destroyed here along with the object.
	/// </summary>
	void OnDestroy ()
	{
		if (absgt != null)
			absgt.destroy ();
		}

	// Update is called once per frame
	void Update () {
		if (bReady) {
						if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.Joystick1Button0)) {
								VFGyro.Find ().CurrentAsPivot ();
								label.text = "Loading...";
								absgt = Go.to (label, 0.5f, new GoTweenConfig().colorProp ("color", new Color(1,1,1,0)).setIterations(-1,GoLoopType.PingPong));
								Application.LoadLevelAsync (3);
								// Cleared so that further presses during loading do nothing.
								bReady = false;
						}
				}
	}
}
