/*
 * Clicking this control tells the MediaController to seek backward.
 */
using UnityEngine;

public class Backward : VFCinemaUIBase {

	public override void HitTest (RaycastHit hit)
	{
		MediaController.instance.OnBackward ();
	}
}
