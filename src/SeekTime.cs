/*
 * Sets the text of the TextMesh on its own object; PrograssBar uses it for the hover time hint.
 */
using UnityEngine;

public class SeekTime : VFCinemaUIBase 
{
	
	public void SetText(string tx)
	{
		TextMesh obj = GetComponent<TextMesh>();
		obj.text = tx;
	}
}
