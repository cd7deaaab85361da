/*
 * Builds a stereo camera rig. The root camera renders no layers; Start adds a child camera tagged
 * MainCamera and two eye cameras, each rendering into its own texture through VFEye. After each
 * frame, OnPostRender draws the two eye meshes side by side in front of the root camera, then an
 * optional color overlay. The fade coroutines and DrawColor share the isFading flag, so only one
 * overlay can run at a time.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent (typeof (Camera) )]
public class VFCamera : MonoBehaviour
{
	public int fov = 90;
	public float eye_offset = 0.065f; //unit is m
	public bool ShowFPS;
	
	[HideInInspector]
	public int 		LeftOnlyLayer = 20;
	[HideInInspector]
	public int 		RightOnlyLayer = 21;
	[HideInInspector]
	public int		NotVisibleLayer = 22;
	
	/// <summary>
	/// x is the near and y the far clip distance given to each eye camera.
	/// </summary>
	public Vector2 	clippingPannel = new Vector2(.001f, 1000.0f);
	public bool useLowRes = true;
	public Color  BackgroundColor = Color.black;

	[HideInInspector]
	public VFEye left;			//VFEye is the left and right eye camera of VFCamera
	
	[HideInInspector]
	public VFEye right;
	
	protected bool			isFading = false;
	protected Material		fadeMaterial;
	protected int			bskipped;
	
	public VFGlassType.VFGlasses glass_type;
	
	public Shader			FadeinSader;
	protected Material		mat;

    public Shader[]			DisortShaders;

	public delegate void	OnFadeFinished( bool bFadeIn );

	/// <summary>
	/// Set in Awake to the most recently awakened rig.
	/// </summary>
	public static VFCamera	current;
		
	void Awake()
	{
		// VFGyro.Awake makes the same check, so only the first of the two creates the manager.
		if ( VFSDKManager.manager == null )
		{
			GameObject go = new GameObject("VFSDKManager");
			go.AddComponent<VFSDKManager>();
		}
		
		VFCamera.current = this;
		fadeMaterial = new Material(Shader.Find("Transparent/Diffuse"));
	}

    // Use this for initialization

    void Start () {
		camera.clearFlags = CameraClearFlags.Color;
		camera.backgroundColor = Color.black;
		// The root camera only clears to black and draws the eye meshes; depth 1 makes it render
		// after the depth-0 eye cameras.
		camera.cullingMask = 0;
		camera.fieldOfView = fov;
		camera.depth = 1;
		camera.orthographic = true;
		tag = "Untagged";
		
		Create2DCamera();
		CreateEye(true);
		CreateEye(false);
		
		if (ShowFPS)
			gameObject.AddComponent<FPS>();
	}
	
	//Create the left and right eye
	void CreateEye(bool LeftEye)
	{
		GameObject go = new GameObject(LeftEye ? "LeftEye" : "RightEye");
		
		go.transform.parent = transform;
		// Each eye sits half the eye distance from center: 0.065 m gives -0.0325 and +0.0325 on
		// local x.
		go.transform.localPosition = new Vector3( LeftEye ?-eye_offset /2f:eye_offset /2f,
												 0,
												 0);
		go.transform.eulerAngles = Vector3.zero;
		
		Camera c = go.AddComponent<Camera>();
		c.fieldOfView = fov;
		// Each eye hides the other eye's exclusive layer and NotVisibleLayer, so objects on
		// LeftOnlyLayer are seen only by the left eye.
		c.cullingMask = LayerHelper.EverythingBut(LeftEye ? RightOnlyLayer : LeftOnlyLayer, NotVisibleLayer  );
		c.depth = 0;
		// Each eye fills half the screen width: a 1920x1080 screen gives 1920/2160, about 0.889.
		c.aspect = (float)Screen.width/(2*Screen.height);
		c.nearClipPlane = clippingPannel.x;
		c.farClipPlane = clippingPannel.y;
		c.backgroundColor = BackgroundColor;
		c.rect = new Rect(0, 0, 1, 1);

        

		if ( LeftEye )
		{
			left = c.gameObject.AddComponent<VFEye>();
			left.useLowRes = useLowRes;
			left.glass_type = glass_type;
			// The root camera's orthographicSize and aspect later set the size of this eye's quad
			// mesh.
			left.cam = this.camera;
			left.bLeftEye = true;
		}
		else
		{
			right = c.gameObject.AddComponent<VFEye>();
			right.useLowRes = useLowRes;
			right.glass_type = glass_type;
			right.cam = this.camera;
			right.bLeftEye = false;
		}
	}
	
	//Camera for drawing 3D Perspective UI Elements.
	void Create2DCamera()
	{
		GameObject go = new GameObject("LookAtCamera");
		
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		
		Camera c = go.AddComponent<Camera>();
		c.cullingMask = 0;
		c.depth = 0;
		c.fieldOfView = fov;
		c.tag = "MainCamera";
	}
	
	void OnPostRender()
	{
		// orthographicSize times aspect is half the view width; halving it again gives w. Each
		// quad is 2w wide and centered at ±w, so the two quads meet in the middle and together
		// cover the view.
		float w = this.camera.orthographicSize * this.camera.aspect /2;
		Vector3 l = transform.position + 1*transform.forward + transform.right * -w;
		Vector3 r = transform.position + 1*transform.forward + transform.right * w;
		
		left.mat.SetPass(0);
		Graphics.DrawMeshNow(left.mesh,l, transform.rotation);
		right.mat.SetPass(0);
		Graphics.DrawMeshNow(right.mesh,r, transform.rotation);
		left.DiscardContent();
		right.DiscardContent();
		
		if (isFading)
		{
			// The overlay reuses the eye meshes at half the distance and is drawn last, so it
			// covers the eye images.
			l = transform.position + 0.5f*transform.forward + transform.right * -w;
			r = transform.position + 0.5f*transform.forward + transform.right * w;
			fadeMaterial.SetPass(0);
			Graphics.DrawMeshNow(left.mesh,l, transform.rotation);
			Graphics.DrawMeshNow(right.mesh,r, transform.rotation);
		}
	}
	
	/// <summary>
	/// Run as a coroutine. The Already Fading exception is raised on the first step if another fade
	/// or DrawColor is active.
	/// </summary>
	public IEnumerator FadeIn( Color fadeColor, float fadeTime, OnFadeFinished callback )
	{
		if(isFading)
		{
			throw new Exception("Already Fading!");
		}
		
		float elapsedTime = 0.0f;
		
		Color c = fadeColor;
		fadeMaterial.color = c;
		
		isFading = true;
		while(elapsedTime < fadeTime)
		{
            yield return new WaitForEndOfFrame();
			elapsedTime += Time.deltaTime;
			
			// Alpha falls from 1 to 0: with fadeTime 2 and 0.5 s elapsed, alpha is 0.75.
			c.a = 1.0f - Mathf.Clamp01(elapsedTime / fadeTime);
			fadeMaterial.color = c;
		}

		isFading = false;

		if(callback != null)
		{
			callback(true);
		}
	}
	
	public IEnumerator FadeOut( Color fadeColor, float fadeTime, OnFadeFinished callback )
	{
		if(isFading)
		{
			throw new Exception("Already Fading!");
		}
		
		float elapsedTime = 0.0f;
		Color c = fadeColor;
		fadeMaterial.color = c;

		isFading = true;
		while(elapsedTime < fadeTime)
		{
			yield return new WaitForEndOfFrame();
			elapsedTime += Time.deltaTime;	
			
			// Alpha rises from 0 toward 1; when the loop ends, isFading is cleared and the overlay
			// is no longer drawn.
			c.a = 0 + Mathf.Clamp01(elapsedTime / fadeTime);
			fadeMaterial.color = c;
		}
		
		isFading = false;

		if(callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Keeps a solid overlay in color c until ReomveColor clears the flag; while it is set, FadeIn,
	/// FadeOut and DrawColor throw.
	/// </summary>
	public void DrawColor( Color c )
	{
		if(isFading)
		{
			throw new Exception("Already Fading!");
		}
		isFading = true;
		fadeMaterial.color = c;
	}

	public void ReomveColor()
	{
		isFading = false;
	}
	
	public void ChangeGlassType( VFGlassType.VFGlasses g)
	{
		
	}
}
