/*
 * Shows the playback position as formatted text, rewriting the TextMesh only on frames where the
 * position has changed.
 */
using UnityEngine;

public class CurrentTime : VFCinemaUIBase {
	private long current;
	
	// Update is called once per frame
	void Update () {
		int p = MediaController.instance.OnGetPosition ();
		
		if (p != current) {
									TextMesh text = GetComponent<TextMesh> ();
									text.text = VFTime.FormatTime (p);
									current = p;
						}
	}
}
