/*
 * Copies a texture or material into a RenderTexture by drawing it on a quad. The quad sits on its
 * own layer, and an orthographic camera sees only that layer. While recording, that layer is
 * removed from the stereo camera's eyes so the quad stays out of the scene. UpdateTarget refits
 * the camera to a new target, and UnRecord destroys both objects and restores the eyes' layer.
 */
using UnityEngine;

public class MipmapHelper
{
	public Camera mipcam;
	public GameObject follow_obj;
	protected bool isRecording=false;
	public VFCamera vfcam;
	/// <summary>
	/// Each camera draws everything on its layer, so helpers running at once need different layers,
	/// as ScreenLight's 24 shows.
	/// </summary>
	public int mip_only_layer=23;

	/// <summary>
	/// Uses the given material as is, while the other overload builds a new material from a shader
	/// and a texture; a call while already recording is ignored.
	/// </summary>
	public void Record(Material source,RenderTexture dest)
	{
		Debug.Log ("MipmapHelper:Record2 Start");
		if (isRecording) {
			Debug.Log ("Is Recording!");
			return;
		}
		vfcam = VFCamera.current;
		if (vfcam != null) {
			//hide the follow_obj
			vfcam.left.camera.cullingMask=LayerHelper.PickOutLayer(vfcam.left.camera.cullingMask,new int[]{mip_only_layer});
			vfcam.right.camera.cullingMask=LayerHelper.PickOutLayer(vfcam.right.camera.cullingMask,new int[]{mip_only_layer});
		}

		follow_obj = GameObject.CreatePrimitive (PrimitiveType.Quad);
		follow_obj.layer = mip_only_layer;
		// For a 1280x720 target, aspect is 1.777..., the quad is 1 x 0.5625 and the half-height is
		// 0.28125; the view is then 1.0 wide and 0.5625 high, so the quad fills it exactly.
		float aspect = (float)dest.width / dest.height;
		follow_obj.transform.localScale = new Vector3 (1.0f, 1.0f / aspect, 1.0f);
		follow_obj.renderer.material = source;

		GameObject go = new GameObject ("mipcam");
		mipcam = go.AddComponent<Camera> ();
		mipcam.orthographic = true;
		mipcam.aspect = aspect;
		mipcam.orthographicSize =  1.0f/aspect *0.5f;
		mipcam.targetTexture = dest;
		mipcam.cullingMask = LayerHelper.OnlyIncluding (new int[]{ mip_only_layer });
		// The camera at z = -1 looks along +z at the quad at the origin.
		go.transform.position = new Vector3 (0, 0, -1);
		isRecording = true;
	}

	public void Record(Texture source,RenderTexture dest,Shader shader)
	{
		Debug.Log ("MipmapHelper:Record Start");
		if (isRecording) {
			Debug.Log ("Is Recording!");
			return;
		}
		vfcam = VFCamera.current;
		if (vfcam != null) {
			//hide the follow_obj
			vfcam.left.camera.cullingMask=LayerHelper.PickOutLayer(vfcam.left.camera.cullingMask,new int[]{mip_only_layer});
			vfcam.right.camera.cullingMask=LayerHelper.PickOutLayer(vfcam.right.camera.cullingMask,new int[]{mip_only_layer});
		}

		follow_obj = GameObject.CreatePrimitive (PrimitiveType.Quad);
		follow_obj.layer = mip_only_layer;
		float aspect = (float)dest.width / dest.height;
		follow_obj.transform.localScale = new Vector3 (1.0f, 1.0f / aspect, 1.0f);
		follow_obj.renderer.material = new Material (shader) {
			mainTexture = source
		};

		GameObject go = new GameObject ("mipcam");
		mipcam = go.AddComponent<Camera> ();
		mipcam.orthographic = true;
		mipcam.aspect = aspect;
		mipcam.orthographicSize =  1.0f/aspect *0.5f;
		mipcam.targetTexture = dest;
		mipcam.cullingMask = LayerHelper.OnlyIncluding (new int[]{ mip_only_layer });
		go.transform.position = new Vector3 (0, 0, -1);
		isRecording = true;
	}

	/// <summary>
	/// Needs an earlier Record, since it uses mipcam and follow_obj; the framing math matches
	/// Record.
	/// </summary>
	public void UpdateTarget(RenderTexture dest)
	{
		mipcam.targetTexture = dest;
		float aspect = (float)dest.width / dest.height;
		Debug.Log ("UpdateTarget :" + dest.width + " x " + dest.height);
		follow_obj.transform.localScale = new Vector3 (1.0f, 1.0f / aspect, 1.0f);
		mipcam.aspect = aspect;
		mipcam.orthographicSize =  1.0f/aspect *0.5f;
	}

	/// <summary>
	/// Each step checks for null, so it also runs after a Record that returned early.
	/// </summary>
	public void UnRecord()
	{
		Debug.Log ("MipmapHelper:UnRecord");
		if (mipcam != null) {
			GameObject.DestroyImmediate (mipcam.gameObject);
		}
		if (vfcam != null) {
			vfcam.left.camera.cullingMask=LayerHelper.AddLayer(vfcam.left.camera.cullingMask,new int[]{mip_only_layer});
			vfcam.right.camera.cullingMask=LayerHelper.AddLayer(vfcam.right.camera.cullingMask,new int[]{mip_only_layer});
		}
		if (follow_obj != null) {
			GameObject.DestroyImmediate (follow_obj);
		}
		isRecording = false;
	}
}
