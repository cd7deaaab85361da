/*
 * Averages the frame rate over each batch of 30 frames and shows it in the assigned Text or, with
 * none assigned, as large white IMGUI labels beside the main camera's Euler angles.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS:MonoBehaviour {

	#region private member variables

	 
	public Text info=null;
	protected string info_tx=string.Empty;
	protected int count=0;	
	protected float delta=0.00001f;
	protected Vector2 v2=Vector2.zero;
	protected string s=string.Empty;
	#endregion
	
	#region private member function
	void Start ()
	{
		
	}

	void OnGUI(){
		  	if(!info){
		
			GUIStyle fontsize=new GUIStyle();
			fontsize.fontSize=48;		
			fontsize.normal.textColor=new Color(1f,1f,1f);
				
			GUILayout.Label (info_tx,fontsize);	
			GUILayout.Label(""+Camera.main.transform.eulerAngles,fontsize);
		}
	}		
	 
 
	// Update is called once per frame
	void Update ()
	{	
		count++;
		delta+=Time.deltaTime;
		if(count==30){
			// Example: 30 frames taking 0.5 s in total give "FPS:60".
			info_tx="FPS:"+(30.0f/delta);	
			count=0;			
			delta=0.00001f;
		}
		if(info){
			info.text=info_tx;
		}
	}
	#endregion
}
