/*
 * Renders one eye's camera into its own texture. At each render stage it reports to the gyro, so
 * the head pose is refreshed just before culling and rendering. It builds the lens mesh and
 * material that VFCamera draws.
 */
using UnityEngine;

[RequireComponent (typeof (Camera) )]
public class VFEye : MonoBehaviour {
	public bool bLeftEye;
	public Camera cam;
	public bool 				useLowRes = true;
	public Mesh					mesh;
	public Material				mat;
	public VFGlassType.VFGlasses glass_type;
	public RenderTexture 		rt;

	// Use this for initialization
	void Start () {
        // The low-res texture is a quarter of the screen width by half its height; otherwise it is
        // half the width by the full height. A 1920x1080 screen gives 480x540 or 960x540.
        rt = 	useLowRes? new RenderTexture(Screen.width / 4, Screen.height/ 2, 24):
									new RenderTexture(Screen.width / 2, Screen.height , 24);
        rt.antiAliasing = 2;
		camera.targetTexture = rt;
	}
	
    void OnPreCull()
    {
        if (VFGyro.Exists())
		VFGyro.Find().UpdateOrientation( bLeftEye? VFGyro.inPreCullLeftEye: VFGyro.inPreCullRightEye );
    }

    void OnPreRender()
    {
        if (VFGyro.Exists())
		VFGyro.Find().UpdateOrientation( bLeftEye? VFGyro.inOnPreRenderLeftEye: VFGyro.inOnPreRenderRightEye );
    }

    void OnPostRender()
    {
        if (VFGyro.Exists())
		VFGyro.Find().UpdateOrientation( bLeftEye? VFGyro.inOnPostRenderLeftEye: VFGyro.inOnPostRenderRightEye);

        // Built once, after rt exists; later changes go only through ChangeGlassType.
        if (mesh == null)
        {
        	VFGlassType glass = 	new VFGlassType(cam, rt){type = glass_type};
			mesh = 	glass.mesh;
			mat  = 	glass.mat;
		}
	}

	public void ChangeGlassType( VFGlassType.VFGlasses g)
	{
		VFGlassType glass = 	new VFGlassType(cam, rt){type = g};
		mesh = 	glass.mesh;
		mat  = 	glass.mat;
		glass_type = g;
	}

	public void DiscardContent()
	{
        rt.DiscardContents();
	}
}
