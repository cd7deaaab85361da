/*
 * PluginManager wraps the native plugin and queues callbacks that run on the render thread when
 * the end-of-frame plugin event fires. VFGyro is a persistent singleton. On Android it reads the
 * orientation quaternion from the plugin; elsewhere it adds MouseLook instead. It writes the
 * orientation to its own transform and passes each registered callback a code for the frame stage
 * that triggered the update. It updates in Update, FixedUpdate, LateUpdate and at end of frame,
 * and again when eye cameras call UpdateOrientation while culling and rendering.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;


public class PluginManager {
	
	public delegate void render_thread_callback();
	
	[DllImport("Plugin_20")]
	public static extern void Plugin20RegisterPlugin();
	
	[DllImport("Plugin_20")]
	protected static extern void SetRenderThreadCallback( render_thread_callback callback);
	
	protected static List<render_thread_callback> callback_lst = new List<render_thread_callback>();
	/// <summary>
	/// Kept in a static field so the delegate handed to native code stays referenced.
	/// </summary>
	protected static render_thread_callback render_callback = RenderCallback;
	
	[DllImport("Plugin_20")]
	public static extern int get_tid();

	[DllImport("Plugin_20")]
	public static extern int get_pid();
	
	[DllImport("Plugin_20")]
	public static extern int GenGLTexName();

	[DllImport("Plugin_20")]
	public static extern void StartVRWarpThread();
	
	[DllImport("Plugin_20")]
	public static extern void ShutDownVRWarpThread();

	[DllImport("Plugin_20")]
	public static extern void init();
	
	[DllImport("Plugin_20")]
	public static extern void get_q(ref float x,ref float y,ref float z,ref float w);
	
	protected static bool	bInited = false;
	protected static int	script_tid = 0;
	protected static int	render_tid = 0;

	/// <summary>
	/// The first call records the script thread id, registers RenderCallback and starts a coroutine
	/// that issues a plugin event at every frame end; later calls only queue.
	/// </summary>
	public static void	RunOnRenderThread( render_thread_callback call )
	{
		if( !bInited)
		{
			script_tid = get_tid();
			Debug.Log("script thread tid = " + script_tid);
			SetRenderThreadCallback(render_callback);
			
			GameObject go = new GameObject("PluginManager");
			MonoBehaviour sh = go.AddComponent<NewBehaviourScript>();
			sh.StartCoroutine(LoopEventer());
			
			bInited = true;
		}
		
		lock(callback_lst)
		{
			callback_lst.Add(call);
		}	
	}
	
	public static int CheckSDKENV()
	{
		var jc = new AndroidJavaClass("jf.sdk.util.SDKUtil");
		var ret = jc.CallStatic<int>("CheckSDKEnv",AndroidActivity.Current());
		return ret;
	}

	protected static IEnumerator LoopEventer()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			GL.IssuePluginEvent(0);
		}
	}
	
	/// <summary>
	/// Runs the queued callbacks once, then empties the queue. If this thread is not the script
	/// thread, it is attached to the JVM while they run so they can make JNI calls.
	/// </summary>
	protected static void	RenderCallback()
	{	
		if (callback_lst.Count <= 0)
				return;
		
		lock(callback_lst)
		{
			render_tid = get_tid();
			if(render_tid != script_tid)
				AndroidJNI.AttachCurrentThread();
			
			foreach( var c in callback_lst)
				c();
			callback_lst.Clear();
			
			if( render_tid != script_tid)
				AndroidJNI.DetachCurrentThread();
		}
	}
}

public class VFGyro : MonoBehaviour {
	public delegate void OnGyroChanged(int states);
	
	public const int	inUpdate = 0;
	public const int	inFixedUpdate = 1;
	public const int	inLateUpdate = 2;
	public const int	inEndofFrame = 3;
	public const int	inPreCullLeftEye = 4;
	public const int	inPreCullRightEye = 5;
	public const int	inOnPreRenderLeftEye = 6;
	public const int	inOnPreRenderRightEye = 7;
	public const int	inOnPostRenderLeftEye = 8;
	public const int	inOnPostRenderRightEye = 9;
	public const int	inOnRenderImage = 10;
	
	private float q0;
	private float q1;
	private float q2;
	private float q3;
	
	/// <summary>
	/// A fixed 90° turn about X, applied before the sensor rotation in UpdateTransform.
	/// </summary>
	private Quaternion landscapeLeft = Quaternion.Euler(90, 0, 0);
	private Quaternion orientation = Quaternion.identity;
	
	[HideInInspector]
	public float _y;
	
	protected static VFGyro	instance = null;
	
	protected List<OnGyroChanged> callbackList = new List<OnGyroChanged>();

	/// <summary>
	/// Creates the singleton if needed. A delegate that is already registered is ignored, so each
	/// callback is notified once per update.
	/// </summary>
	public static void	RegisterCallback( OnGyroChanged callback )
	{
		if ( VFGyro.instance == null )
		{
			VFGyro.Find();
		}
		
		if ( VFGyro.instance.callbackList.Contains(callback ) )
		{
			return;
		}
		
		VFGyro.instance.callbackList.Add(callback);
		Debug.Log("VFGyro::Callback Added!" + callback);
	}
	
	public static void	UnRegisterCallback( OnGyroChanged callback )
	{
		if ( VFGyro.instance == null )
			return;
		
		if ( !VFGyro.instance.callbackList.Contains(callback ) )
			return;
		
		VFGyro.instance.callbackList.Remove(callback);
		Debug.Log("VFGyro::Callback Removed!" + callback);
	}
	
	/// <summary>
	/// AddComponent runs Awake at once, which sets instance, so the new component is returned.
	/// </summary>
	public static VFGyro	Find()
	{
		if ( VFGyro.instance == null)
		{ 
			GameObject go = new GameObject("JFGyro");
			go.AddComponent<VFGyro>();
		}

		return VFGyro.instance;	
	}
	
	void	Awake()
	{
		VFGyro.instance = this;
		// Keeps the gyro object across scene loads.
		DontDestroyOnLoad(this);
		
		if ( VFSDKManager.manager == null )
		{
			GameObject go = new GameObject("VFSDKManager");
			go.AddComponent<VFSDKManager>();
		}
		
		//针对Android，要通过调用C方法进行初始化
		if (Application.platform == RuntimePlatform.Android)
			PluginManager.init();
		else
			gameObject.AddComponent<MouseLook>();
		
		StartCoroutine(OnEndofFrame());
	}

	public Quaternion UpdateOrientation(int state) {
		if (Application.platform == RuntimePlatform.Android)
			PluginManager.get_q(ref q0, ref q1, ref q2, ref q3); 
		
		// The plugin's components are reordered: x takes the second value, y the negated first,
		// and z and w the third and fourth.
		orientation.x = q1;
		orientation.y = -q0;
		orientation.z = q2;
		orientation.w = q3;
		
		UpdateTransform(state);
		
		return orientation;
	}	
	
	public void	CurrentAsPivot()
	{
		// UpdateTransform subtracts _y from yaw. If _y is 0 and yaw is 30, _y becomes 30 and the
		// next yaw reads 0, so the current heading becomes forward.
		_y = transform.localEulerAngles.y + _y;
	}

	public static bool Exists() {
		return VFGyro.instance != null;
	}


	// Update is called once per frame
	void Update () {
		UpdateOrientation(inUpdate);
		
		// Joystick button 3 recenters yaw.
		if(Input.GetKeyDown(KeyCode.Joystick1Button3))
			CurrentAsPivot();
	}
	
	void FixedUpdate()
	{
		UpdateOrientation(inFixedUpdate);
	}
	
	void LateUpdate()
	{
		UpdateOrientation(inLateUpdate);
	}
	
	protected void UpdateTransform(int states) {
		if (Application.platform == RuntimePlatform.Android)
		{
			Quaternion v = landscapeLeft*orientation;
			
			transform.eulerAngles = new Vector3(v.eulerAngles.x,
													v.eulerAngles.y - _y, 
													v.eulerAngles.z);
		}
		
		// Callbacks run on every platform and at every stage; null entries are skipped.
		foreach( var cb in callbackList)
		{
			if( cb != null)
				cb(states);
		}
	}
	
	/// <summary>
	/// Runs once per frame after rendering, with state inEndofFrame.
	/// </summary>
	IEnumerator OnEndofFrame()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			UpdateOrientation(inEndofFrame);
		}
	}
}
