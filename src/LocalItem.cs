using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One grid cell: shortened name, thumbnail, and fade in and out.
/// </summary>
public class LocalItem : VFCinemaUIBase 
{
	
	protected AbstractGoTween tween;
	
	protected Coroutine fn;
	
	public string url;
	
	public GameObject image;
	public TextMesh textmesh;
	
	public Texture defaultTx;
	
	/// <summary>
	/// The _name.
	/// </summary>
	protected string _name = string.Empty;
	
	/// <summary>
	/// Gets or sets the displayname.
	/// </summary>
	/// <value>The displayname.</value>
	public string displayname 
	{
		get { return _name; }
		// Empty or null names leave the previous text; names of five or more characters are cut to
		// five plus "...", e.g. "Holiday" becomes "Holid...".
		set {
			
			if(!string.IsNullOrEmpty(value))
			{
				if(value.Length < 5)
					_name = value;
				else
					_name = value.Substring(0,5)+"..."; 
				
				textmesh.text = _name;
			}
		}
	}
	
	/// <summary>
	/// Gets or sets the alpha.
	/// </summary>
	/// <value>The alpha.</value>
	public float alpha
	{
		get {
			return textmesh.color.a;
		}
		
		set
		{
			Color color = textmesh.color;
			color.a = value;
			textmesh.color = color;
			
			Material mat = image.renderer.material;
			// The material's _Alpha_Value rises as alpha falls, so alpha 0 writes 1.
			mat.SetFloat("_Alpha_Value", 1.0f-value);
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		image = transform.FindChild("Image").gameObject;
		textmesh = transform.FindChild("Text").GetComponent<TextMesh>();
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		if(fn != null)
		{
			StopCoroutine(fn);
			fn = null;
		}
		
		// Only textures other than the default were loaded per item and get destroyed here.
		Texture texture = image.renderer.material.mainTexture;
		if( texture != defaultTx)
		{
			image.renderer.material.mainTexture = defaultTx;
			DestroyImmediate(texture);
		}
		
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		if(tween != null)
			tween.destroy();
		
		alpha = 0;
		
		// Hiding disables the collider so gaze can no longer pick the item.
		collider.enabled = false;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Display this instance.
	/// </summary>
	public void Display()
	{
		alpha = 1;
		collider.enabled = true;
	}
	
	public bool IsShown()
	{
		// Visibility is judged by the collider, not by alpha.
		return collider.enabled;
	}
	
	/// <summary>
	/// Raises the enter event.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public override void OnEnter (VFCinemaUIBase.UICallbackFn callback)
	{
		// Fades alpha to 1 over a second; the item activates and thumbnail loading starts as the
		// tween begins.
		tween = Go.to( this, 1f, new GoTweenConfig().floatProp( "alpha" , 1.0f, false ).onBegin( delegate(AbstractGoTween abs) {
									
			gameObject.SetActive(true);
			GetThumbPicture();
			collider.enabled = true;
			
			// The adjustable transparent shader is used only during the fade.
			image.renderer.material.shader = Shader.Find("Unlit/Transparent WithAdjust");
			
			}).onComplete( delegate(AbstractGoTween abs) {
				// reset shader
				image.renderer.material.shader = Shader.Find("Unlit/Texture");

				if(callback != null)
					callback();
			})	);
	}
	
	/// <summary>
	/// Loads the thumb.
	/// </summary>
	/// <param name="path">Path.</param>
	public void LoadThumb( string path )
	{
		// Starting a new load cancels any earlier one so a stale thumbnail cannot replace the new
		// one.
		if(fn != null) {
			StopCoroutine(fn);
			fn = null;
		}
		
		fn = StartCoroutine( _LoadThumb(path) );
	}
	
	/// <summary>
	/// _s the load thumb.
	/// </summary>
	/// <returns>The load thumb.</returns>
	/// <param name="path">Path.</param>
	public IEnumerator _LoadThumb( string path )
	{
		WWW www = new WWW("file://"+path);
		www.threadPriority = ThreadPriority.Low;
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			www.Dispose();
			yield break;
		}
		
		Texture2D ntx = www.texture;
		if(ntx != null)
		{
			// The previous texture is swapped out before being destroyed, and the default one is
			// kept.
			Texture2D tx = image.renderer.material.mainTexture as Texture2D;
			
			image.renderer.material.mainTexture = ntx;
			
			if( tx != defaultTx)
				DestroyImmediate(tx);
		}
		
		www.Dispose();
	}

	/// <summary>
	/// Gets the thumb path.
	/// </summary>
	/// <returns>The thumb path.</returns>
	/// <param name="mediaPath">Media path.</param>
	public static string GetThumbPath(string mediaPath)
	{
		
		AndroidJavaClass jc = new AndroidJavaClass("jf.media.MediaPlayerFactory");
		return jc.CallStatic<string>("GetThumbnalPath", mediaPath);
	}

	/// <summary>
	/// Gets the thumb picture.
	/// </summary>
	public void GetThumbPicture()
	{
		// Thumbnails come from the Android Java side; on other platforms the default texture
		// stays.
		if(Application.platform != RuntimePlatform.Android)
			return;
		
		string path = GetThumbPath(url);
		
		if(!System.IO.File.Exists(path))
		{
			AndroidJavaClass jc = new AndroidJavaClass("jf.media.MediaPlayerFactory");
			// When no thumbnail file exists yet, one is requested and loaded once the listener
			// reports it.
			jc.CallStatic("CreateThumbnail", url, new OnThumbnailUpdateListener(OnThumbReady));
		}
		else
		{
			LoadThumb( path );
		}
	}
	
	/// <summary>
	/// The b thumb updated.
	/// </summary>
	protected bool bThumbUpdated;
	
	/// <summary>
	/// Raises the thumb ready event.
	/// </summary>
	/// <param name="str">String.</param>
	protected void OnThumbReady(string str)
	{
		// The callback may come from the Java thread, so it only sets a flag and Update does the
		// loading on the main thread.
		bThumbUpdated = true;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if( bThumbUpdated )
		{
			LoadThumb( GetThumbPath(url) );
			bThumbUpdated = false;
		}
	}
	
	/// <summary>
	/// On thumbnail update listener.
	/// </summary>
	public class OnThumbnailUpdateListener : AndroidJavaProxy
	{
		public delegate void OnThumbnailReady(string path);
		protected OnThumbnailReady cb;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LocalItem+OnThumbnailUpdateListener"/> class.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public OnThumbnailUpdateListener( OnThumbnailReady callback ) : base("jf.media.MediaPlayerFactory$OnThumbnailUpdateListener"){
			cb = callback;
		}
		
		/// <summary>
		/// Raises the thumbnail update event.
		/// </summary>
		/// <param name="path">Path.</param>
		public void OnThumbnailUpdate(string path)
		{
			if(cb != null) cb(path);
		}
	}
	
	
}
