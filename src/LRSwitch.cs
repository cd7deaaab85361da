/*
 * Button that swaps the left/right eye order on click; its texture follows the MediaController's
 * eye state each frame, not the local eyestates field.
 */
using UnityEngine;

public class LRSwitch : VFCinemaUIBase {
	public Texture LRTX;
	public Texture RLTX;

	public eye_states eyestates;
	public enum eye_states
	{
		L_R,
		R_L
	}

	public override void HitTest (RaycastHit hit)
	{
		if (eyestates == eye_states.L_R)
			eyestates = eye_states.R_L;
		else
			eyestates = eye_states.L_R;

		MediaController.instance.OnSwitchLR ();
	}
	
	void Update ()
	{
		renderer.material.mainTexture=(MediaController.instance.GetEyeStates()==eye_states.L_R)?LRTX:RLTX;
	}
}
