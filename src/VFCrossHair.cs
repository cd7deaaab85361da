/*
 * Each physics step casts a ray from the main camera through the screen centre, stores what it
 * hits in the static rayHitObject, swaps the texture by tag match, and moves and scales this
 * object so it sits just short of the hit point with a fixed on-screen size.
 */
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class VFCrossHair:MonoBehaviour
{
	public Texture2D unmarkedTexture;
	public Texture2D markedTexture;
	public static GameObject rayHitObject;
	public string[] SelectTags;
	/// <summary>
	/// The on-screen square side is (int)width / (100 - size) pixels, and the range keeps the
	/// divisor at least 1; for example, size 20 on a 1000 px width gives 12 px.
	/// </summary>
	[Range(0, 99)]
	public int size = 20;
	/// <summary>
	/// Holds the last hit distance, which stays unchanged when the ray misses.
	/// </summary>
	protected float distance = 0.5f;

	void FixedUpdate ()
	{
		float width = Screen.width;
		float height = Screen.height;
		int side = (int)width / (100 - size);
		Vector3 center = new Vector3 (width / 2f, height / 2f);
		//top left, top right, bottom left, bottom right, center
		Vector3[] points = new Vector3[] {
			center + new Vector3 (-side / 2f, side / 2f),
			center + new Vector3 (side / 2f, side / 2f),
			center + new Vector3 (-side / 2f, -side / 2f),
			center + new Vector3 (side / 2f, -side / 2f),
			center
		};

		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (width / 2f, height / 2f));
		ray.origin = Camera.main.transform.position;
		Debug.DrawRay (ray.origin, ray.direction, Color.red, 1f);

		RaycastHit hit;
		if (Physics.Raycast (ray, out hit)) {
			rayHitObject = hit.collider.gameObject;
			distance = Vector3.Distance (hit.point, Camera.main.transform.position);
			// With no SelectTags set, a hit leaves the texture as it is.
			if (SelectTags != null) {
				string hitTag = hit.collider.gameObject.tag;
				if (SelectTags.Any (selectTag => hitTag == selectTag))
					Mark ();
				else
					UnMark ();
			}
		} else {
			rayHitObject = null;
			UnMark ();
		}

		Vector3 topRight = Camera.main.ScreenToWorldPoint (points [1] + new Vector3 (0f, 0f, distance));
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint (points [2] + new Vector3 (0f, 0f, distance));
		float diagonal = Vector3.Distance (topRight, bottomLeft);
		// Pulls the object toward the camera by half its world diagonal plus 0.01.
		float depth = distance - diagonal / 2f - 0.01f;
		transform.position = Camera.main.ScreenToWorldPoint (points [4] + new Vector3 (0f, 0f, depth));
		transform.localScale = new Vector3 (diagonal, diagonal, diagonal);
	}

	public void Mark ()
	{
		if (markedTexture)
			renderer.material.mainTexture = markedTexture;
	}

	public void UnMark ()
	{
		if (unmarkedTexture)
			renderer.material.mainTexture = unmarkedTexture;
	}

	public void Hide ()
	{
		renderer.enabled = false;
	}

	public void Show ()
	{
		renderer.enabled = true;
	}
}
