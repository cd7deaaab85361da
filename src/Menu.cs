/*
 * Main menu with Online, Local and Hide targets. OnEnter activates it and fades both sprites and
 * both labels from transparent black to opaque white over one second, running the callback when
 * the Local sprite's tween ends. OnQuit fades them out, runs the callback, then deactivates the
 * menu. Update acts on a mouse or joystick button press while the crosshair rests on a target:
 * Local and Online ask Tordevik to switch screens, and Hide quits the application.
 */
using UnityEngine;

public class Menu : VFCinemaUIBase 
{
	
	public GameObject Online;
	public GameObject Local;
	
	public GameObject Hide;
	
	public TextMesh textOnline;
	public TextMesh textLocal;
	
	/// <summary>
	/// Raises the enter event.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public override void OnEnter (VFCinemaUIBase.UICallbackFn callback)
	{
		gameObject.SetActive(true);
		SpriteRenderer renderOnline = Online.GetComponent<SpriteRenderer>();
		SpriteRenderer renderLocal = Local.GetComponent<SpriteRenderer>();
	
		// All four start fully transparent so the tweens fade them in from nothing.
		renderOnline.color = new Color(0,0,0,0);
		renderLocal.color = new Color(0,0,0,0);
		
		textOnline.color = new Color(0,0,0,0);
		textLocal.color = new Color(0,0,0,0);
		
		Go.to( renderOnline, 1f, new GoTweenConfig().colorProp("color", new Color(1,1,1,1), false) );
		Go.to( textOnline, 1f, new GoTweenConfig().colorProp("color", new Color(1,1,1,1), false) );
		Go.to( textLocal, 1f, new GoTweenConfig().colorProp("color", new Color(1,1,1,1), false) );
		// The four tweens share a one-second duration, so the end of this one marks the end of the
		// whole fade.
		Go.to( renderLocal, 1f, new GoTweenConfig().colorProp("color", new Color(1,1,1,1), false).onComplete( delegate(AbstractGoTween a) {
					
			if(callback != null)
				callback();
			
		}) );
	}
	
	/// <summary>
	/// Raises the quit event.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public override void OnQuit (VFCinemaUIBase.UICallbackFn callback)
	{
		SpriteRenderer renderOnline = Online.GetComponent<SpriteRenderer>();
		SpriteRenderer renderLocal = Local.GetComponent<SpriteRenderer>();
	
		renderOnline.color = new Color(1,1,1,1);
		renderLocal.color = new Color(1,1,1,1);
		renderLocal.color = new Color(1,1,1,1);
		
		textOnline.color = new Color(1,1,1,1);
		
		Go.to( renderOnline, 1f, new GoTweenConfig().colorProp("color", new Color(0,0,0,0), false) );
		// Labels keep their white color and lose only alpha, while sprites fade toward transparent
		// black.
		Go.to( textOnline, 1f, new GoTweenConfig().colorProp("color", new Color(1,1,1,0), false) );
		Go.to( textLocal, 1f, new GoTweenConfig().colorProp("color", new Color(1,1,1,0), false) );
		Go.to( renderLocal, 1f, new GoTweenConfig().colorProp("color", new Color(0,0,0,0), false).onComplete( delegate(AbstractGoTween a) {
	
			if(callback != null)
				callback();
			
			gameObject.SetActive(false);
		} ));
	}	
	
	void Update()
	{
		// With nothing under the crosshair, no click can be handled this frame.
		if(VFCrossHair.rayHitObject == null)
		{
			return;
		}
		else
		{
		
			if(VFCrossHair.rayHitObject == Local)
			{
				if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
	      		{
					Tordevik.instance.ToLocal();
				}
			}
			
			
			if(VFCrossHair.rayHitObject == Hide)
			{
				if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
	      		{
					Application.Quit();
				}
			}
			
			
			if(VFCrossHair.rayHitObject == Online)
			{
				if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
	      		{
					Tordevik.instance.ToOnline();
				}
			}
			
		}
		
	}
	
}
