/*
 * Plays video through an Android Java media player and turns its frames into a Unity material.
 * InitPlayer creates the Java surface and, on the render thread, a GL texture for it; then
 * PlayerInitProcess wraps that texture and builds VedioMaterial. The material uses the texture
 * directly, or a RenderTexture copy drawn by MipmapHelper. Play waits for that texture, then
 * creates and starts the Java player on the UI thread. Java events are queued under a lock and
 * handled in Update, which also polls subtitles and latches new frames while playing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/***
 * AndroidMediaPlayer
 * https://developer.android.com/reference/android/media/MediaPlayer.html
 * 
 * **/

public class JFMoviePlayer:MonoBehaviour
{
	protected delegate void OnPlayerEvent(string strInfo,string extra);
	/// <summary>
	/// Java calls OnPlayerEvent by name through this proxy for the listener interface given to the
	/// base constructor, so that method's name and parameters must match the interface.
	/// </summary>
	protected class AndroidMediaCallback:AndroidJavaProxy
	{
		protected OnPlayerEvent callback;
		public AndroidMediaCallback(OnPlayerEvent c)
			:base("jf.media.IMediaPlayer$AndroidMediaPlayerListener")
		{
			callback=c;
		}
		public void OnPlayerEvent(string strInfo,string extra)
		{
			callback(strInfo,extra);
		}
	}

	/// <summary>
	/// One queued player event: strinfo is the name matched in ProcessEvent, and extra is its
	/// detail, such as "width-height" for size changes.
	/// </summary>
	public class MPEvent
	{
		public string strinfo;
		public string extra;
	}

	//android player;
	[HideInInspector]
	public Material VedioMaterial;

	/// <summary>
	/// vedioTexture wraps the native GL texture; texture is what VedioMaterial samples, either that
	/// same object or a mipmapped RenderTexture copy.
	/// </summary>
	protected Texture2D vedioTexture;
	protected Texture texture;//the texture we use
	/// <summary>
	/// Set on the render thread once the surface owns a GL texture; PlayerInitProcess polls it
	/// before wrapping the texture.
	/// </summary>
	protected bool bInitDone=false;
	protected AndroidJavaObject JFSurface;
	protected AndroidJavaObject mp;
	protected AndroidMediaCallback callback;
	/// <summary>
	/// Filled by the Java callback and drained by Update; every access locks the list itself.
	/// </summary>
	protected List<MPEvent> eventlist=new List<MPEvent>();

	/// <summary>
	/// Handle of the running SeekProc coroutine; Forward, Backward, Resume, Stop and Release stop
	/// it before going on.
	/// </summary>
	protected Coroutine fn;
	protected Vector2 current_video_sz=Vector2.zero;
	public bool bUseMipmapping=false;
	protected MipmapHelper mh;

	public class PlayerSetting
	{
		public bool bUseExternalTexture=false;//use external texture[SurfaceTexture]
		public Vector2 out_TextureSize=new Vector2(1280,720);//the external texture size
	}

	/// <summary>
	/// With the default setting bUseExternalTexture is false, so bUseMipmapping becomes true.
	/// </summary>
	public void InitPlayer(PlayerSetting setting)
	{
		if (bInitDone) 
			return;
		JFSurface = new AndroidJavaObject ("jf.media.JFSurface");

		//we need mipmapping for high-resolution vedio
		bUseMipmapping = !setting.bUseExternalTexture;

		// The GL name is generated and given to the surface on the render thread, where the GL
		// context is current; bInitDone flips only after both steps.
		PluginManager.RunOnRenderThread(
			()=>{
				int nativeID=PluginManager.GenGLTexName();
				Debug.Log("GenGLTexName():"+nativeID);
				JFSurface.Call("Init",nativeID);
				bInitDone=true;
			}
		);
		
		Debug.Log ("busemipmapping:" + setting.bUseExternalTexture);
		Debug.Log (setting.out_TextureSize);
		StartCoroutine (PlayerInitProcess (setting.out_TextureSize,setting.bUseExternalTexture));
	}

	/// <summary>
	/// Runs on the main thread after render-thread setup; VedioMaterial is assigned at the end of
	/// each branch, so components that wait for it to be non-null get a finished material.
	/// </summary>
	IEnumerator PlayerInitProcess(Vector2 tx_size,bool bUseExternalTexture)
	{
		while (!bInitDone)
			yield return 0;

		int NativeID = JFSurface.Call<int> ("GetNativeID");
		Debug.Log ("Create External Texture for ID:" + NativeID);
		vedioTexture = Texture2D.CreateExternalTexture ((int)tx_size.x, (int)tx_size.y, TextureFormat.RGB565, false, false, new IntPtr (NativeID));
		Debug.Log ("Native Texture Created:" + vedioTexture);
		// With mipmapping, the helper camera draws the external texture with the external-texture
		// shader into a RenderTexture, and a plain unlit material shows that copy; otherwise the
		// external shader samples the video texture directly.
		if (bUseMipmapping) {
			texture = new RenderTexture ((int)tx_size.x,(int)tx_size.y,1);
			mh = new MipmapHelper ();
			mh.Record (vedioTexture, texture as RenderTexture,Shader.Find("VFShaders/Movie_Texture_Ext"));

			//inner texture with mipmap
			VedioMaterial = new Material (Shader.Find ("Unlit/Texture")) {
				mainTexture = texture
			};
		} else {
			texture=vedioTexture;
			VedioMaterial = new Material (Shader.Find ("VFShaders/Movie_Texture_Ext")) {
				mainTexture = texture
			};
		}
	}

	/// <summary>
	/// DelayPlay waits for texture, which only PlayerInitProcess sets, so playback starts only
	/// after InitPlayer has finished.
	/// </summary>
	public void Play(string url,bool bAutoLoadTimedText)
	{
		callback = new AndroidMediaCallback (PlayerEvent);
		StartCoroutine (DelayPlay (url));
	}

	IEnumerator DelayPlay(string url)
	{
		while (texture == null)
			yield return 0;
		AndroidUtility.RunOnUIThread(
			()=>{
				mp=new AndroidJavaClass("jf.media.MediaPlayerFactory").CallStatic<AndroidJavaObject>("GetFitPlayer",url);
				// The listener is registered before Play so it is in place when playback starts.
				mp.Call("SetMediaPlayerListener",callback);
				mp.Call("Play",url,JFSurface,AndroidActivity.Current());
			}
		);
		yield break;
	}

	/// <summary>
	/// Only enqueues; dispatch happens later in Update on the main thread.
	/// </summary>
	protected void PlayerEvent(string s,string e)
	{
		lock (eventlist) {
			eventlist.Add(new MPEvent(){strinfo=s,extra=e});
		}
	}

	/// <summary>
	/// Turns event names into SendMessage calls on this GameObject; DontRequireReceiver lets
	/// missing handlers pass silently, and unlisted names do nothing.
	/// </summary>
	protected virtual void ProcessEvent(MPEvent mpe)
	{
		switch (mpe.strinfo) {
		case "Playback Finished":
			SendMessage("MPOnPlayBackFinished",mpe.extra,SendMessageOptions.DontRequireReceiver);
			break;
		case "Buffer Updating":
			SendMessage("MPOnBufferUpdating",mpe.extra,SendMessageOptions.DontRequireReceiver);
			break;
		case "Seek Compelte":
			SendMessage("MPOnSeekComplete",mpe.extra,SendMessageOptions.DontRequireReceiver);
			break;
		case "Video Size Changed":{
				/***
				 * 需要根据返回的视频大小重设RenderTexture.
				 * 同时，更新Material.
				 * ***/
				if (bUseMipmapping) {
					string[] ls = mpe.extra.Split (new char[]{'-'});
					int width = int.Parse (ls [0]);
					int height = int.Parse (ls [1]);
					Debug.Log ("OnVideoSizeChanged:" + width + " x " + height);
					current_video_sz.x = width;
					current_video_sz.y = height;
					RenderTexture rt = texture as RenderTexture;
					if (rt != null) {
						if (rt.width != width || rt.height != height) {
							rt.Release ();
							texture = new RenderTexture (width, height, 1);
							rt=texture as RenderTexture;
							mh.UpdateTarget(rt);
							//reset the material
							VedioMaterial.mainTexture = texture;
						}
					}
				}
				SendMessage ("MPOnVideoSizeChanged", mpe.extra, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "On Prepared":
			SendMessage("MPOnPrepared",mpe.extra,SendMessageOptions.DontRequireReceiver);
			break;

		case "MEDIA_INFO_UNKNOWN":
		case "MEDIA_INFO_STARTED_AS_NEXT":
		case "MEDIA_INFO_VIDEO_RENDERING_START":
		case "MEDIA_INFO_VIDEO_TRACK_LAGGING":
		case "MEDIA_INFO_BUFFERING_START":
		case "MEDIA_INFO_BUFFERING_END":
		case "MEDIA_INFO_BAD_INTERLEAVING":
		case "MEDIA_INFO_NOT_SEEKABLE":
		case "MEDIA_INFO_METADATA_UPDATE":
		case "MEDIA_INFO_EXTERNAL_METADATA_UPDATE":
		case "MEDIA_INFO_TIMED_TEXT_ERROR":
		case "MEDIA_INFO_UNSUPPORTED_SUBTITLE":
		case "MEDIA_INFO_SUBTITLE_TIMED_OUT":
			break;
		case "Hardware Decode Failed":
		case "URL can not open":
		case "MEDIA_ERROR_UNKNOWN":
		case "MEDIA_ERROR_SERVER_DIED":
		case "MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK":
		case "MEDIA_ERROR_IO":
		case "MEDIA_ERROR_MALFORMED":
		case "MEDIA_ERROR_UNSUPPORTED":
		case "MEDIA_ERROR_TIMED_OUT":
			Debug.LogError("Error:"+mpe.strinfo+":"+mpe.extra);
			// Receivers get the event name, not the extra detail.
			SendMessage("MPOnError",mpe.strinfo,SendMessageOptions.DontRequireReceiver);
			break;
		}
	}

	/// <summary>
	/// Every control call does nothing before Play has created mp, and hands the Java call to the
	/// UI thread.
	/// </summary>
	public virtual void Pause()
	{
		if (mp == null)
			return;
		AndroidUtility.RunOnUIThread(
			()=>{
				mp.Call("Pause");
			}
		);
	}

	public virtual void Resume()
	{
		if (mp == null)
			return;
		// SeekProc pauses on each step, so it is stopped first or it would undo the resume.
		if(fn!=null)
		{
			StopCoroutine(fn);
			fn=null;
		}

		AndroidUtility.RunOnUIThread(
			()=>{
				mp.Call("Resume");
			}
		);
	}

	public virtual void Seek(int msec)
	{
		if (mp == null)
			return;
		AndroidUtility.RunOnUIThread(
			()=>{
				mp.Call("Seek",msec);
			}
		);
	}

	public virtual void Stop()
	{
		if (mp == null)
			return;
		if(fn!=null)
		{
			StopCoroutine(fn);
			fn=null;
		}
		AndroidUtility.RunOnUIThread(
			()=>{
				mp.Call("Stop");
			}
		);
	}

	public virtual void Release()
	{
		if (mp == null)
			return;
		if(fn!=null)
		{
			StopCoroutine(fn);
			fn=null;
		}

		AndroidUtility.RunOnUIThread(
			()=>{
				mp.Call("Release");
				if(JFSurface!=null)
				{
					JFSurface.Call("release");
				}
			}
		);
	}

	/// <summary>
	/// Queries call Java directly on the calling thread and return false, 0 or empty before the
	/// player exists.
	/// </summary>
	public virtual bool IsPlaying()
	{
		if (mp == null)
			return false;
		return mp.Call<bool> ("IsPlaying");
	}

	public virtual int CurrentPos()
	{
		if (mp == null)
			return 0;
		return mp.Call<int> ("CurrentPos");
	}

	public virtual int Duration()
	{
		if (mp == null)
			return 0;
		return mp.Call<int> ("Duration");
	}

	public virtual string UpdateTimedText()
	{
		if(mp==null)
			return string.Empty;
		return mp.Call<string>("UpdateTimedText");
	}

	public virtual void SetVolume(float leftVolume,float rightVolume)
	{
		if(mp==null)
			return;
		mp.Call("SetVolume",leftVolume,rightVolume);
	}

	public virtual void Forward()
	{
		if(fn!=null)
		{
			this.StopCoroutine(fn);
			fn=null;
		}
		fn=StartCoroutine(SeekProc(true));
	}

	public virtual void Backward()
	{
		if(fn!=null)
		{
			this.StopCoroutine(fn);
			fn=null;
		}
		fn=StartCoroutine(SeekProc(false));
	}

	public virtual bool IsAutoSeeking()
	{
		return fn!=null;
	}

	/// <summary>
	/// Each second pauses and jumps 5000 ms, stopping when less than 6000 ms remain. With duration
	/// 60000 and position 50000, it seeks to 55000, then stops since 5000 &lt; 6000. The player is
	/// left paused.
	/// </summary>
	protected virtual IEnumerator SeekProc(bool bForward)
	{
		while (true) {
			int current_time = CurrentPos ();
			int total_time = Duration ();
			Pause ();
			if (bForward) {
				if(total_time-current_time<6000)
					yield break;
				SendMessage("OnSetInfo","快进中>>",SendMessageOptions.DontRequireReceiver);
				Seek (current_time + 5000);
			} else {
				if(current_time<6000)
					yield break;
				SendMessage("OnSetInfo","<<快退中",SendMessageOptions.DontRequireReceiver);
				Seek (current_time - 5000);
			}
			yield return new WaitForSeconds (1.0f);
		}
	}
	/// <summary>
	/// Does nothing until InitPlayer has created the surface. The lock is held while events are
	/// handled, so they run in arrival order and new callbacks wait meanwhile.
	/// </summary>
	void Update()
	{
		if(JFSurface==null)
			return;
		//process event
		lock (eventlist) {
			foreach(MPEvent mpe in eventlist)
			{
				Debug.Log("Event Received:"+mpe.strinfo+" :"+mpe.extra);
				ProcessEvent(mpe);
			}
			eventlist.Clear();
		}

		// Every 15th frame while playing, subtitle markup becomes Unity rich text: <font
		// color="#ff0000">Hi</font><br /> becomes <color=#ff0000>Hi</color> and a newline. The
		// empty string is sent too, so receivers can clear old text.
		if (IsPlaying () && Time.frameCount % 15 == 0) {
			string subtext=UpdateTimedText();
			if(subtext!=string.Empty)
			{
				subtext=subtext.Replace("<font ","<");
				subtext=subtext.Replace("</font>","</color>");
				subtext=subtext.Replace("<br />","\n");
				subtext=subtext.Replace("\"#","#");
				subtext=subtext.Replace("\">",">");
				Debug.Log(subtext);
			}
			SendMessage("MPOnTimedText",subtext);
		}

		// updateTexImage runs on the render thread each playing frame to latch the newest decoded
		// frame into the GL texture.
		if (IsPlaying ()) {
			PluginManager.RunOnRenderThread(()=>{
				JFSurface.Call("updateTexImage");
			});
		}
	}

	/// <summary>
	/// On regaining focus, Resume is called whenever the player is not playing, whatever paused it.
	/// </summary>
	protected void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus) {
			if (IsPlaying ())
				Pause ();
		} else {
			if (!IsPlaying ())
				Resume ();
		}
	}

	/// <summary>
	/// The helper is undone first to restore the eye cameras' layer; then playback is stopped and
	/// the Java player and surface released.
	/// </summary>
	protected void OnDestroy()
	{
		if (bUseMipmapping) {
			mh.UnRecord();
		}
		if(IsPlaying())
			Stop();
		Release ();
	}
}
