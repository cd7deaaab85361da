/*
 * Clicking this control tells the MediaController to seek forward.
 */
using UnityEngine;

public class Forward : VFCinemaUIBase {

	public override void HitTest (RaycastHit hit)
	{
		MediaController.instance.OnForward ();
	}
}
