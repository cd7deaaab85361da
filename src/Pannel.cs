using UnityEngine;

/// <summary>
/// Runs in edit mode too; gaze clicks on it do nothing.
/// </summary>
[ExecuteInEditMode] 
public class Pannel : VFCinemaUIBase {

	// Use this for initialization
	void Start () {
		
	}
	
	public override void HitTest (RaycastHit hit)
	{
	}
	

}
