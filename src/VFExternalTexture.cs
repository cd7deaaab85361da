/*
 * On Android, Start creates a Java JFSurface, then on the render thread generates a GL texture
 * name and passes it to the surface's Init. Create wraps that name as an external Texture2D,
 * Update asks the surface on the render thread to refresh its image each frame, and OnDestroy
 * releases the surface.
 */
using System;
using UnityEngine;

public class VFExternalTexture:MonoBehaviour
{
	protected AndroidJavaObject JFSurface;
	[HideInInspector]
	public Texture texture;
	[HideInInspector]
	public int GLid;

	protected void Start ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			JFSurface = new AndroidJavaObject ("jf.media.JFSurface");
			PluginManager.RunOnRenderThread (() => {
				GLid = PluginManager.GenGLTexName ();
				Debug.Log ("GenGLTexName():" + GLid);
				JFSurface.Call ("Init", GLid);
			});
		}
	}

	protected void OnDestroy ()
	{
		if (JFSurface != null) {
			JFSurface.Call ("release");
			JFSurface = null;
		}
	}

	/// <summary>
	/// Throws if a texture already exists; GLid is set only inside the render-thread callback, and
	/// until then it is 0.
	/// </summary>
	protected void Create (int w, int h, TextureFormat format)
	{
		if (texture != null)
			throw new Exception ("Texture Already Created");
		if (Application.platform == RuntimePlatform.Android) {
			texture = Texture2D.CreateExternalTexture (w, h, format, false, false, new IntPtr (GLid));
		}
	}

	protected void Update ()
	{
		PluginManager.RunOnRenderThread (() => {
			JFSurface.Call ("updateTexImage");
		});
	}
}
