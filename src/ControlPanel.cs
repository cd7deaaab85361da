/*
 * Each frame casts a ray along the main camera's forward direction. If it hits an object carrying
 * a VFCinemaUIBase, a click or joystick button 0 calls HitTest; otherwise OnCrossHairOver is
 * called.
 */
using UnityEngine;

public class ControlPanel : MonoBehaviour {

	void Update () {
				Camera cmra = Camera.main;
				Ray ray = new Ray (cmra.transform.position, cmra.transform.forward);
		
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit)) {
			VFCinemaUIBase ui = hit.collider.gameObject.GetComponent<VFCinemaUIBase> ();
						if (ui != null) {
								if (Input.GetKeyDown (KeyCode.Joystick1Button0) || Input.GetMouseButtonDown (0)) {
										ui.HitTest (hit);
								} else {
										ui.OnCrossHairOver (hit);
								}
						}
				}
	}
}
