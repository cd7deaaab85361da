/*
 * Play and pause toggle: a crosshair hit pauses or resumes through MediaController, and each frame
 * the texture shows pause while playing and resume otherwise, including during auto seeking.
 */
using UnityEngine;

public class Play : VFCinemaUIBase
{
	public Texture pauseTX;
	public Texture resumeTX;
	public override void HitTest (RaycastHit hit)
	{
		if(MediaController.instance.OnGetIsPlaying()  ) 
			MediaController.instance.OnPause();
		else 
			MediaController.instance.OnResume();
	}
	
	void Update()
	{
		if(MediaController.instance.OnGetIsPlaying() && !MediaController.instance.OnGetIsAutoSeeking() )
			renderer.material.mainTexture = pauseTX;
		else
			renderer.material.mainTexture = resumeTX;			
	}
}
