/*
 * A crosshair hit on it returns to the local file list through Tordevik.
 */
using UnityEngine;

public class Reject : VFCinemaUIBase 
{
	public override void HitTest (RaycastHit hit)
	{
		Tordevik.instance.ToLocal();
	}

}
