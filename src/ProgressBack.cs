/*
 * Overrides both crosshair handlers with empty bodies, so hits and hovers on it do nothing.
 */
using UnityEngine;

public class ProgressBack : VFCinemaUIBase{

	public override void HitTest (RaycastHit hit)
	{
	}

	public override void OnCrossHairOver (RaycastHit hit)
	{
	}
}
