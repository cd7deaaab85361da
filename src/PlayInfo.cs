/*
 * Handles a playback menu whose buttons are aimed at with VFCrossHair. Each frame, a click or
 * joystick button 0 on the aimed button acts on it. The back button calls
 * Tordevik.instance.ToLocal. The other three first store a screen type in
 * MasterDB.get.data["type"] and then call ToPlay. OnEnter and OnQuit show or hide the menu.
 */
using UnityEngine;

public class PlayInfo : VFCinemaUIBase 
{
	public GameObject backgo;
    public GameObject lr3d;
    public GameObject ud3d;
    public GameObject _2d;
    public GameObject Online;
	void Start () 
    {
	}
    void Update()
    {
        if (VFCrossHair.rayHitObject == backgo)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {

                Tordevik.instance.ToLocal();
            }
        }
        if (VFCrossHair.rayHitObject == lr3d)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                // The type is written before ToPlay so the play step can read it.
                MasterDB.get.data["type"] = VFScreen.ScreenType.PlaneLR3D;
                Tordevik.instance.ToPlay();
            }
        }
        if (VFCrossHair.rayHitObject == ud3d)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                MasterDB.get.data["type"] = VFScreen.ScreenType.PlaneUD3D;
                Tordevik.instance.ToPlay();
            }
        }
        if (VFCrossHair.rayHitObject == _2d)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                MasterDB.get.data["type"] = VFScreen.ScreenType.Plane2D;
                Tordevik.instance.ToPlay();
            }
        }
    }

    /// <summary>
    /// Activates the menu, then runs the callback if one was given.
    /// </summary>
    public override void OnEnter(VFCinemaUIBase.UICallbackFn callback)
    {
        gameObject.SetActive(true);
		if(callback!=null) callback();
    }

	/// <summary>
	/// Deactivates the menu, then runs the callback if one was given.
	/// </summary>
	public override void OnQuit(VFCinemaUIBase.UICallbackFn callback)
    {
        gameObject.SetActive(false);
		if(callback!=null) callback();
    }
}
