/*
 * Builds quad screens under a child named "Display" and routes them to the eyes through layers.
 * Switch destroys the previous Display, creates a new one and calls the builder for the chosen
 * type. The two 3D builders each make two quads that each sample half the texture and sit on one
 * of vfcam's one-eye layers, while the 2D builder makes a single quad. lgo and rgo hold the two
 * quads, or the same quad twice, and Attach, SwitchLR and GetEyeStates act through them; Resize
 * sets the root's aspect.
 */
using UnityEngine;
using System.Diagnostics;

public class VFScreen:MonoBehaviour
{
	public enum ScreenType
	{
		None = 0,
		Plane2D = 1,
		PlaneLR3D = 2,
		PlaneUD3D = 3,
		Surround2D = 4,
		SurroundLR3D = 5,
		SurroundUD2D = 6
	}
	
	private ScreenType current_screen;
	public VFCamera vfcam;
 	public Material mat;
	/// <summary>
	/// Root width in local units; Resize divides it by the aspect to get the height, so 1920x1080
	/// gives a scale of (6, 3.375, 1).
	/// </summary>
	public float scale_factor = 6;
	protected float current_aspect = (16.0f / 9.0f);
	public GameObject DisplayGO;
	public int ScreenLayer = 25;
	//3d display
	public GameObject lgo;
	public GameObject rgo;
	protected bool bInblackScreen = false;
	
	void Start ()
	{
	}
		
	public void Attach (Material _mat)
	{
		mat = _mat;
		// mat is stored even when no quads exist yet, so the next Switch builds its quads with it.
		if (lgo == null || rgo == null)
			return;
		lgo.renderer.material = _mat;
		rgo.renderer.material = _mat;
	}
	public void Attach (Texture2D _tx,Shader shader)
	{
		// Each call makes a new Material from the shader.
		mat=new Material(shader);
		mat.mainTexture = _tx;
		if (lgo == null || rgo == null)
			return;
		lgo.renderer.material = mat;
		rgo.renderer.material = mat;
	}
	
	static GameObject CreateChildren(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.eulerAngles = Vector3.zero;
		return go;
	}
	
	protected void Create2DScreen (GameObject Display)
	{		
		GameObject go = GameObject.CreatePrimitive (PrimitiveType.Quad);
		go.transform.parent = Display.transform;
		go.transform.localPosition = Vector3.zero;
		go.renderer.material = mat;
		go.layer = ScreenLayer;
		go.transform.localScale = Vector3.one;
		go.name = "2DScreen";
		// Both fields point at the one quad, so Attach reaches it through either field.
		lgo = rgo  = go;
	}

	protected void Create3DLRScreen (GameObject Display)
	{
		GameObject go = GameObject.CreatePrimitive (PrimitiveType.Quad);
		go.transform.parent = Display.transform;
		go.transform.localPosition = Vector3.zero;
		go.renderer.material = mat;
		//dont render the right eye
		go.layer = vfcam.LeftOnlyLayer;
		go.transform.localScale = Vector3.one;
		go.name = "LeftScreen";
		lgo = go;
		
		// Quad UVs run from 0 to 1; clamping every u above 0.5 down to 0.5 makes this quad sample
		// u 0 to 0.5, the left half.
		Vector2[] uvs = go.GetComponent<MeshFilter>().mesh.uv;
		for (int i = 0; i < uvs.Length; i++) {
			if (uvs[i].x > 0.5f) {
				uvs[i].x = 0.5f;
			}		
		}
		go.GetComponent<MeshFilter>().mesh.uv = uvs;
		go = GameObject.CreatePrimitive (PrimitiveType.Quad);
		go.transform.parent = Display.transform;
		go.transform.localPosition = Vector3.zero;
		go.renderer.material = mat;
		go.layer = vfcam.RightOnlyLayer;
		go.transform.localScale = Vector3.one;
		go.name = "RightScreen";  
		rgo = go;
				
		uvs = go.GetComponent<MeshFilter>().mesh.uv;
		for (int i = 0; i < uvs.Length; i++) {
			// Raising every u below 0.5 makes this quad sample u 0.5 to 1, the right half.
			if (uvs[i].x < 0.5f) {
				uvs[i].x = 0.5f;
			}
		}
	   go.GetComponent<MeshFilter>().mesh.uv = uvs;
	}
	
	protected void Create3DUDScreen (GameObject Display)
	{
		GameObject go = GameObject.CreatePrimitive (PrimitiveType.Quad);
		go.transform.parent = Display.transform;
		go.transform.localPosition = Vector3.zero;
		go.renderer.material = mat;
		go.layer = vfcam.LeftOnlyLayer;
		go.transform.localScale = Vector3.one;
		go.name = "UpScreen";
		lgo = go;
		
		// This is the same clamp as the side-by-side case but on v, so this quad samples v 0 to
		// 0.5 and the next one v 0.5 to 1.
		Vector2[] uvs = go.GetComponent<MeshFilter>().mesh.uv;
		for (int i = 0; i < uvs.Length; i++) {
			if (uvs[i].y > 0.5f) {
				uvs[i].y = 0.5f;
			}
		}
		go.GetComponent<MeshFilter>().mesh.uv = uvs;
		go = GameObject.CreatePrimitive (PrimitiveType.Quad);
		go.transform.parent = Display.transform;
		go.transform.localPosition = Vector3.zero;
		go.renderer.material = mat;
		go.layer = vfcam.RightOnlyLayer;
		go.transform.localScale = Vector3.one;
		go.name = "DownScreen";
		rgo = go;
			
		uvs = go.GetComponent<MeshFilter>().mesh.uv;
		for (int i = 0; i < uvs.Length; i++) {
			if (uvs[i].y < 0.5f) {
				uvs[i].y = 0.5f;
			}
		}
		go.GetComponent<MeshFilter>().mesh.uv = uvs;
	}
	
	protected void CreateSurround2D (GameObject Display)
	{
	}
		
	protected void CreateSurroundLR3D (GameObject Display)
	{
	}
	
	protected void CreateSurroundUD2D (GameObject Display)
	{
	}
	
	public void SwitchLR ()
	{
		// Single-quad layouts and None have nothing to swap; for the others, swapping the layers
		// shows each half to the other eye.
		if (current_screen == ScreenType.Plane2D || current_screen == ScreenType.None || current_screen == ScreenType.Surround2D)
			return;
		if (!lgo || !rgo)
			return;
		int tmp = lgo.layer;
		lgo.layer = rgo.layer;
		rgo.layer = tmp;
	}
	public void Switch (ScreenType type)
	{	
		if (DisplayGO) {
			// Removes the old quads at once, before the new Display is built.
			DestroyImmediate(DisplayGO);
		}
		DisplayGO = CreateChildren(gameObject, "Display");
		
		switch (type) {
		case ScreenType.Plane2D:
			Create2DScreen (DisplayGO.gameObject);
			break;
		case ScreenType.PlaneLR3D: 
			Create3DLRScreen(DisplayGO.gameObject);
			break;
		case ScreenType.PlaneUD3D:
			Create3DUDScreen(DisplayGO.gameObject);
			break;
		case ScreenType.Surround2D: 
			CreateSurround2D(DisplayGO.gameObject);
			break;
		case ScreenType.SurroundLR3D: 
			CreateSurroundLR3D(DisplayGO.gameObject);
			break;
		case ScreenType.SurroundUD2D:
			CreateSurroundUD2D(DisplayGO.gameObject);
			break;
		}
		
		DisplayGO.transform.localScale = Vector3.one;
		current_screen = type;
	}
	public void Resize (int width, int height)
	{
		UnityEngine.Debug.Log ("Resize():" + width + ":" + height);
		// Casting before dividing avoids integer division.
		this.current_aspect = (float)width / (float)height;
		this.transform.localScale = new Vector3 (scale_factor, scale_factor / current_aspect, 1);
	}
	public LRSwitch.eye_states GetEyeStates ()
	{
		// For the 3D layouts, this returns L_R after an even number of SwitchLR calls, while the
		// left quad is still on the left-only layer.
		if (lgo.layer == vfcam.LeftOnlyLayer)
			return LRSwitch.eye_states.L_R;
		return LRSwitch.eye_states.R_L;
	}
}
