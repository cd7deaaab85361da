/*
 * Awake sets vfcam's glass type and field of view from the saved "glass_type" string, and its
 * low-resolution flag from "graphic_type". Start chains tweens: the logo fades to transparent over
 * 3 s, its sprite is swapped, it fades back in over 2 s, then the gamepad and loading objects
 * appear, the logo hides, and level 4 loads asynchronously.
 */
using UnityEngine;

public class oempage:MonoBehaviour
{
	public VFCamera vfcam;
	public GameObject OEMLogo;
	public Sprite QuadaRenTexture;	
	
	public GameObject GamePadGO;
	public GameObject Loading;

	void Awake ()
	{
		string gt = PlayerPrefs.GetString ("glass_type");
		string gh = PlayerPrefs.GetString ("graphic_type");
		// Only "Quality" turns low resolution off; an empty value or any other value turns it on.
		vfcam.useLowRes = (gh == "Quality") ? false : true;
		// An empty or missing glass_type gets this first branch's settings; an unmatched string
		// leaves vfcam's glass type and fov as they were.
		if (gt == "AntVR" || string.IsNullOrEmpty (gt)) {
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
	void Start ()
	{
		Go.to (OEMLogo.renderer.material, 3f, new GoTweenConfig().
			 colorProp("color", new Color(1f,1f, 1, 0)).onComplete(a => {
			SpriteRenderer sr=OEMLogo.renderer as SpriteRenderer;
			sr.sprite=QuadaRenTexture;
			ShowLogo();
		}));
	}
	void ShowLogo ()
	{
		Go.to (OEMLogo.renderer.material, 2f, new GoTweenConfig().
			 colorProp("color", new Color(1f,1f, 1, 1)).onComplete(a=>{
				ShowGamePad();
		}));
	}
	
	void ShowGamePad(){
		GamePadGO.SetActive(true);
		Loading.SetActive(true);
		OEMLogo.SetActive(false);
		// The tween animates nothing, so it only waits the 5 s delay plus 2 s before the load
		// starts.
		Go.to (this, 2f, new GoTweenConfig()
		       .setDelay(5f)
		       .onComplete(a=>{
			Application.LoadLevelAsync(4);
		}));		
	}
}
