/*
 * Base for crosshair-driven UI: subclasses override the hit, hover, enter and quit handlers, all
 * empty by default, and enter and quit receive a callback for when the transition ends.
 */
using UnityEngine;

public class VFCinemaUIBase : MonoBehaviour 
{
	public virtual void HitTest(RaycastHit hit)
	{
	}
	
	public virtual void OnCrossHairOver(RaycastHit hit)
	{
	}

	public delegate void UICallbackFn();
	
	public virtual void OnQuit(UICallbackFn callback)
	{
	}
	
	public virtual void OnEnter(UICallbackFn callback)
	{
	}
}
