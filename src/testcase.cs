/*
 * Starts two MovieURL search coroutines, then each frame prints the results of each one that
 * finished without an error code.
 */
using UnityEngine;

public class testcase:MonoBehaviour
{
	protected MovieURL mu_tvplay = new MovieURL();
	protected MovieURL mu_video = new MovieURL();
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(mu_tvplay.GetTVPlayList("soku", "绿箭侠"));
		StartCoroutine(mu_video.GetVideoList("soku", "十万个冷笑话",1));
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mu_tvplay!=null && mu_tvplay.bIsDone && string.IsNullOrEmpty(mu_tvplay.errorcode))
		{
		    foreach(object i in mu_tvplay.rel)
				(i as TVPlay).Print();
			// Nulling the field stops repeat printing; a request that ends with an error stays set
			// and is checked again every frame.
			mu_tvplay=null;
		}
		if (mu_video!=null && mu_video.bIsDone && string.IsNullOrEmpty(mu_video.errorcode))
		{
			foreach(object i in mu_video.rel)
				(i as OnlineVideo).Print();
			mu_video=null;
		}
	}
}
