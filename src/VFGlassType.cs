/*
 * Maps a lens enum value to the mesh and material that present one eye's texture. Setting type
 * picks a generator pair. Several values share a plain textured quad, and one pairs that quad with
 * its own distortion shader. The rest use a radial undistortion shader that reads its coefficients
 * from global shader vectors. The constructor must supply the camera and texture first, because
 * the setter reads them.
 */
using UnityEngine;

public class VFGlassType
{
	public enum VFGlasses
	{
		None	  = 0,
		Cardboard = 1,
		LingVR    = 2,
		AntVR     = 3,
		PlayGlass = 4,
		DreamVR   = 5,
		DepthVR   = 6,
		Glasoo    = 7,
		DiveVR    = 8,
		Virglass  = 9,
		UCglass   = 10,
	}

	protected VFGlasses			_type;
	protected Camera			camera;
	protected RenderTexture 	renderTexture;
	
	public Mesh				mesh;
	public Material			mat;
	
	public VFGlassType(Camera c, RenderTexture rt)
	{
		camera = c;
		renderTexture = rt;
	}
	
	public VFGlasses type
	{
		set
		{
			_type = value;
			// Each assignment creates a new mesh and material; the earlier ones are not reused.
			switch(value)
			{
				case VFGlasses.None:
				case VFGlasses.AntVR:
				case VFGlasses.PlayGlass:
				case VFGlasses.DiveVR:
				case VFGlasses.Virglass:
					mesh = VFGlassTypeNone.GenMesh(camera);
					mat = VFGlassTypeNone.GenMaterial(renderTexture);
				break;
				
				case VFGlasses.LingVR:
					mesh = VFGlassTypeNone.GenMesh(camera);
					mat = VFGlassTypeLing.GenMaterial(renderTexture);
				break;
				
				case VFGlasses.Cardboard:
				case VFGlasses.DreamVR:
				case VFGlasses.DepthVR:
				case VFGlasses.Glasoo:
					mesh = VFGlassTypeCardBoard.GenMesh(camera);
					mat = VFGlassTypeCardBoard.GenMaterial(renderTexture);
				break;
				
				case VFGlasses.UCglass:
					mesh = VFGlassTypeUcGlass.GenMesh(camera);
					mat = VFGlassTypeUcGlass.GenMaterial(renderTexture);
				break;
			}
		}
		
		get
		{
			return _type;
		}
	}
}

public class VFGlassTypeNone
{
	/// <summary>
	/// Builds a quad 2*orthographicSize tall and orthographicSize*aspect wide, centered on the
	/// origin. Size 5 and aspect 1.78 give w of about 4.45, an 8.9 by 10 quad.
	/// </summary>
	public static Mesh			GenMesh( Camera c )
	{
		float	w, h;
		Mesh me = new Mesh();
		h = c.orthographicSize;
		w = h * c.aspect/2;
		
		me.vertices = new Vector3[] {new Vector3(-w,  h, 0), new Vector3( w,  h, 0), 
									 new Vector3(-w, -h ,0), new Vector3( w, -h, 0)};
		me.uv = new Vector2[] 		{new Vector2( 0, 1), new Vector2(1, 1),
									 new Vector2( 0, 0), new Vector2(1, 0)};
		// Vertex 0 is top-left, 1 top-right, 2 bottom-left and 3 bottom-right; the two triangles
		// share the 1-2 diagonal.
		me.triangles = new int[] { 0, 1, 2, 2, 1, 3};
		me.RecalculateNormals();
		// Passing true makes the mesh no longer readable, so its data cannot be edited from script
		// afterwards.
		me.UploadMeshData(true);
		
		return me;
	}
	
	public static Material		GenMaterial( RenderTexture rt)
	{
		return new Material(Shader.Find("Unlit/Texture")){mainTexture = rt};
	}
}

public class VFGlassTypeLing
{
	public static Material		GenMaterial( RenderTexture rt)
	{
		Debug.Log("Ling");
		return new Material(Shader.Find("Custom/LingDistortionShader")){mainTexture = rt};
	}
}

public class VFGlassTypeCardBoard
{
	protected static float inverse_k1 = -0.423f;
	protected static float inverse_k2 =  0.239f;
   

    protected static float distortion_k1 =  0.441f;
	protected static float distortion_k2 =  0.156f;

    public static Mesh			GenMesh( Camera c )
	{
		float	w, h;
		Mesh me = new Mesh();
		h = c.orthographicSize;
		w = h * c.aspect/2;		
		me.vertices = new Vector3[] {new Vector3(-w,  h, 0), new Vector3( w,  h, 0), 
									 new Vector3(-w, -h ,0), new Vector3( w, -h, 0)};
		// UVs run from -0.05 to 1.05, so the texture's 0..1 range covers only 1/1.1, about 91%, of
		// each side of the quad.
		me.uv = new Vector2[] 		{new Vector2(-0.05f, 1.05f), new Vector2(1.05f, 1.05f),
									 new Vector2(-0.05f, -0.05f), new Vector2(1.05f, -0.05f)};
		me.triangles = new int[] { 0, 1, 2, 2, 1, 3};
		me.RecalculateNormals();
		me.UploadMeshData(true);		
		return me;
	}
	
    public static Material		GenMaterial( RenderTexture rt)
	{		
		Vector4 projection   = new Vector4(  0.6f,  0.6f,  -0.5f, -0.5f);
		Vector4 unprojection = new Vector4(  0.8f,  0.7f,  -0.5f, -0.5f);
		
		// These vectors are global, so the last GenMaterial call decides what every shader reading
		// these names sees; the subclass writes the same names.
		Shader.SetGlobalVector("_Projection", 		projection);
		Shader.SetGlobalVector("_Unprojection", 	unprojection);

		// Only x and y hold the two coefficients; z and w are 0.
		Shader.SetGlobalVector("_Undistortion", 	new Vector4(inverse_k1, inverse_k2));
		Shader.SetGlobalVector("_Distortion", 		new Vector4(distortion_k1, distortion_k2));

		return new Material(Shader.Find("Cardboard/Radial Undistortion")){mainTexture = rt};
	}
}

/// <summary>
/// Redeclares the coefficient fields. Its own static methods read these values rather than the base
/// ones, and its mesh uses plain 0..1 UVs.
/// </summary>
public class VFGlassTypeUcGlass : VFGlassTypeCardBoard
{
	protected static float inverse_k1 = -0.5f;
	protected static float inverse_k2 =  0.2f;
    

    protected static float distortion_k1 =  0.5f;
	protected static float distortion_k2 =  0.2f;
    
	public static Mesh			GenMesh( Camera c )
	{
		float	w, h;
		Mesh me = new Mesh();
		h = c.orthographicSize;
		w = h * c.aspect/2;		
		me.vertices = new Vector3[] {new Vector3(-w,  h, 0), new Vector3( w,  h, 0), 
									 new Vector3(-w, -h ,0), new Vector3( w, -h, 0)};
		me.uv = new Vector2[] 		{new Vector2(0, 1), new Vector2(1, 1),
									 new Vector2(0, 0), new Vector2(1, 0)};
		me.triangles = new int[] { 0, 1, 2, 2, 1, 3};
		me.RecalculateNormals();
		me.UploadMeshData(true);		
		return me;
	}
	
	public static Material		GenMaterial( RenderTexture rt)
	{
		Vector4 projection   = new Vector4(  0.6f,  0.6f,  -0.5f, -0.5f);
		Vector4 unprojection = new Vector4(  0.8f,  0.7f,  -0.5f, -0.5f);
		
		Shader.SetGlobalVector("_Projection", 		projection);
		Shader.SetGlobalVector("_Unprojection", 	unprojection);

		Shader.SetGlobalVector("_Undistortion", 	new Vector4(inverse_k1, inverse_k2));
		Shader.SetGlobalVector("_Distortion", 		new Vector4(distortion_k1, distortion_k2));

		return new Material(Shader.Find("Cardboard/Radial Undistortion")){mainTexture = rt};
	}
}

public class VFGlassTypeDive
{
	
}
