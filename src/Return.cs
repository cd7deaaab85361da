/*
 * A crosshair hit on it asks MediaController to hide the playback menu.
 */
using UnityEngine;

public class Return : VFCinemaUIBase 
{
	
	public override void HitTest (RaycastHit hit)
	{
 		MediaController.instance.OnHideMenu();
	}
	

}
