/*
 * Shows the media duration as formatted text, rewriting the TextMesh only on frames where the
 * reported length has changed.
 */
using UnityEngine;

public class Duration : VFCinemaUIBase {
	private long duration;
	
	// Update is called once per frame
	void Update () {
		int len = MediaController.instance.OnGetDuration ();

		if (len != duration) {
								TextMesh text = GetComponent<TextMesh> ();
								text.text = VFTime.FormatTime (len);
								duration = len;
						}
	}
}
