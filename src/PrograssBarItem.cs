/*
 * Forwards hits and hovers to the VFCinemaUIBase on its parent, found in Start, so a child piece
 * of a bar acts as the bar itself.
 */
using UnityEngine;

public class PrograssBarItem : VFCinemaUIBase 
{
	
	private VFCinemaUIBase parent;
	
	// Use this for initialization
	void Start () 
	{
		parent = transform.parent.GetComponent<VFCinemaUIBase>();
	}
	
	public override void HitTest (RaycastHit hit)
	{
		parent.HitTest(hit);
	}
	
	public override void OnCrossHairOver (RaycastHit hit)
	{
		parent.OnCrossHairOver(hit);
	}
}
