/*
 * Switches the cinema between a lit room and a dark viewing room, hiding each change behind a
 * one-second fade to black. While the view is black it swaps the room's shader and texture, the
 * two lights and the screen light, then fades back in and runs the callback. ShowMenu and HideMenu
 * make the same switches and also show or hide a menu object and the crosshair.
 */
using UnityEngine;

public class CinemaManager : MonoBehaviour {
	public VFCamera vfcam;
	public GameObject go;
	public Shader lightupshader;
	public Texture LightUpTx;
	public Texture LightOffTx;
	
	public Light sl;
	public Light ll;

	public ScreenLight slpj;

	public VFCrossHair crosshair;

	/// <summary>
	/// Defaults to On, the first enum value, so LightUp does nothing until a LightOff or HideMenu
	/// has completed. It is set only after the fade-in ends, so a second call made during a fade is
	/// not blocked.
	/// </summary>
	private LightStates ls;

	public enum LightStates
	{
		On,
		Off
	}

	public delegate void OnLightDownFinished( );
	public delegate void OnLightUpFinished( );

	public void LightUp(OnLightUpFinished cb){
				if (ls == LightStates.On)
						return;

				StartCoroutine(vfcam.FadeOut (Color.black, 1, new VFCamera.OnFadeFinished( (bool b1) => {
						go.renderer.material.shader = lightupshader;
						go.renderer.material.mainTexture = LightUpTx;
						sl.enabled = false;
						ll.enabled = true;

						slpj.enabled = false;
				
						StartCoroutine (vfcam.FadeIn (Color.black, 1, new VFCamera.OnFadeFinished( (bool b2) => { 
							ls = LightStates.On; 
							if (cb != null)
								cb (); } )));
			} )));
		}

	public void LightOff(OnLightDownFinished cb){
		if (ls == LightStates.Off)
			return;

		StartCoroutine(vfcam.FadeOut (Color.black, 1, new VFCamera.OnFadeFinished( (bool b1) => {
			go.renderer.material.shader = Shader.Find("Diffuse");
			go.renderer.material.mainTexture = LightOffTx;
			sl.enabled = true;
			ll.enabled = false;
			slpj.enabled = true;
			
			StartCoroutine (vfcam.FadeIn (Color.black, 1, new VFCamera.OnFadeFinished( (bool b2) => { 
				ls = LightStates.Off; 
				if (cb != null)
					cb (); } )));
		} )));
	}

	public void ShowMenu (GameObject menuobj, OnLightDownFinished cb)
	{
		if (menuobj.activeSelf)
			return;

		StartCoroutine (vfcam.FadeOut (Color.black, 1, new VFCamera.OnFadeFinished ((bool b1) => {
			go.renderer.material.shader = lightupshader;
			go.renderer.material.mainTexture = LightUpTx;
			sl.enabled = false;
			ll.enabled = true;
			
			slpj.enabled = false;

			menuobj.SetActive (true);
			crosshair.Show();
			StartCoroutine (vfcam.FadeIn (Color.black, 1, new VFCamera.OnFadeFinished ((bool b2) => {
				ls = LightStates.On; 
				if (cb != null)
					cb (); } )));
		} )));
	}

	/// <summary>
	/// bForce lets the dark switch run even when the menu object is already inactive; ToPlay in
	/// Tordevik passes true.
	/// </summary>
	public void HideMenu (GameObject menuobj, OnLightDownFinished cb,bool bForce=false)
	{
		if (!menuobj.activeSelf && !bForce)
			return;

		StartCoroutine (vfcam.FadeOut (Color.black, 1, new VFCamera.OnFadeFinished ((bool b1) => {
			go.renderer.material.shader = Shader.Find("Diffuse");
			go.renderer.material.mainTexture = LightOffTx;
			sl.enabled = true;
			ll.enabled = false;
			slpj.enabled = true;
			
			menuobj.SetActive (false);
			crosshair.Hide();
			StartCoroutine (vfcam.FadeIn (Color.black, 1, new VFCamera.OnFadeFinished ((bool b2) => {
				ls = LightStates.Off; 
				if (cb != null)
					cb (); } )));
		} )));
	}
}
