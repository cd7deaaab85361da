/*
 * Seek bar for MediaController playback. Start measures the bar as the world distance from head to
 * end. Hits and hovers turn the distance from head into a fraction capped at 1, then scale it by
 * the duration. A hit seeks to that time, and a hover moves the timeLabel hint and sets its text.
 * Update scales fillarea's x to position/duration every frame.
 */
using UnityEngine;

public class PrograssBar : VFCinemaUIBase 
{
	public GameObject head;
	public GameObject end;
	// 拖动条根节点
	public GameObject fillarea;
	// 滑块
	public SeekTime timeLabel;
	// 时间

	[HideInInspector]
	public float length = 3;
	// 总长
	
	public float _hint_y_offset;
	// 时间hint字符串 Y轴偏移
	
	void Start()
	{
		length = Vector3.Distance(head.transform.position, end.transform.position);
	}
	
	/// <summary>
	/// 点击拖动
	/// </summary>
	/// <param name="hit">Hit.</param>
	public override void HitTest (RaycastHit hit)
	{
		float _d = Vector3.Distance(head.transform.position, hit.point);
		float _prograss = _d / length;
		// Points past the end clamp to 1; e.g. distance 1.5 on a length of 3 gives 0.5, so a
		// duration of 120000 seeks to 60000.
		_prograss = _prograss > 1? 1: _prograss;
		
		float _seekTime = MediaController.instance.OnGetDuration()*  _prograss; 
		
		MediaController.instance.OnSeek((int)_seekTime );
	}

	/// <summary>
	/// 高亮显示
	/// </summary>
	/// <param name="hit">Hit.</param>
	public override void OnCrossHairOver (RaycastHit hit)
	{
		
		timeLabel.gameObject.SetActive(true);
		
		Vector3 _p = hit.point + new Vector3(0,_hint_y_offset,-0.1f);
		
		
		timeLabel.transform.position = _p;
			
		// Marks this frame as hovered so LateUpdate leaves the hint visible.
		bOver = true;
		
		float _d = Vector3.Distance(head.transform.position, hit.point);
		float _prograss = _d / length;
		_prograss = _prograss > 1? 1: _prograss;
		
		float _seekTime = MediaController.instance.OnGetDuration()*  _prograss; 
		
		timeLabel.SetText(VFTime.FormatTime( (int)_seekTime ) );
	}

	void Update()
	{
		int _duration = MediaController.instance.OnGetDuration();
		int _position = MediaController.instance.OnGetPosition();

		if(_duration != 0)
		{
			// A zero position is drawn as 1 so the fill never collapses to zero width.
			if(_position == 0)
				_position = 1;
			
			float _prograss = _position/(float)_duration;
			
			
			Vector3 _s = fillarea.transform.localScale;
			_s.x = _prograss;
			
			fillarea.transform.localScale = _s;
		}
	}
	
	/// <summary>
	/// The b over.
	/// </summary>
	protected bool bOver = false;
	
	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate()
	{
		// The hint is hidden on any frame with no hover, since the flag is cleared after each
		// check.
		if(!bOver)
		{
			if(timeLabel.gameObject.activeSelf)
				timeLabel.gameObject.SetActive( false );
		}
		
		bOver = false;
	}
}
