/*
 * Fetches movie and episode lists as JSON from a web API, and models what comes back. Each
 * MovieURL coroutine sends one request, then parses the text with LitJson on a worker thread. It
 * fills rel with TVPlay or OnlineVideo objects while the coroutine yields each frame until parsing
 * ends. Callers run the coroutine and then read rel, bIsDone and errorcode. A call made while
 * bIsInvoking is set logs a warning and returns at once.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.Threading;

public class TVPlay_Episode
{
	public string title;
	public string url;
}

public class TVPlay
{
	public string title;
	public string thumb_url;
	public int episode_count;
	public string desc;
	public TVPlay_Episode[] Episodes;

	public void Print()
	{
		string s = "title:" + title + "\n";
		s += "thumb_url:" + thumb_url + "\n";
		s += "episode_count:" + episode_count + "\n";
		s += "desc:" + desc + "\n";
		foreach (TVPlay_Episode te in Episodes) {
			s += "Episod:" + te.title+"\n";
			s += "url:" + te.url+"\n";
		}
		Debug.Log (s);
	}
}

public class OnlineVideo
{
	public string title;
	public string url;
	public string thumb_url;

	public void Print()
	{
		Debug.Log ("title:" + title);
		Debug.Log ("thumb_url:" + thumb_url);
		Debug.Log("url"+url);
	}
}

public class MovieURL
{
	protected const string GetTVPlayListAPI="http://www.movie-service.example/movie_service.php?a=tp";
	protected const string GetOnlineVideoListAPI="http://www.movie-service.example/movie_service.php?a=v";

	/// <summary>
	/// Holds TVPlay objects after GetTVPlayList and OnlineVideo objects after GetVideoList.
	/// </summary>
	public object[] rel;
	public bool bIsDone=false;
	public string errorcode=string.Empty;
	protected bool bIsInvoking=false;
	public IEnumerator GetTVPlayList(string site,string keyword)
	{
		if (bIsInvoking) {
			Debug.LogWarning("MovieURL is Busy");
			yield break;
		}
		bIsInvoking = true;
		//call the api
		string url = GetTVPlayListAPI + "&k=" + WWW.EscapeURL(keyword);
		
		WWW www = new WWW (url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			string content=www.text;
			// The worker is attached to JNI for its whole run and detached at its end.
			Thread t=new Thread(()=>{
				//for android java invoke
				AndroidJNI.AttachCurrentThread();
				try
				{
					//use LitJson to parse the data
					LitJson.JsonData json=LitJson.JsonMapper.ToObject(content);
					// Expected shape:
					// {"result":"OK","albums":[{"thumb","title","detail","series":[{"title","url"}]}]}.
					// Any mismatch throws, and the message lands in errorcode.
					if((string)json["result"]!="OK")
						throw new System.Exception("API Return not OK"+(string)json["result"]);
					LitJson.JsonData status=json["albums"];
					rel=new object[status.Count];
					for(int p=0;p<status.Count;p++)
					{
						rel[p]=new TVPlay();
						TVPlay tp=rel[p] as TVPlay;
						tp.thumb_url=(string)status[p]["thumb"];
						tp.title=(string)status[p]["title"];
						tp.desc=(string)status[p]["detail"];
						LitJson.JsonData episodes=status[p]["series"];
						tp.episode_count=episodes.Count;
						tp.Episodes=new TVPlay_Episode[episodes.Count];
						for(int q=0;q<episodes.Count;q++)
						{
							tp.Episodes[q]=new TVPlay_Episode(){
								title=(string)episodes[q]["title"],
								url=(string)episodes[q]["url"]
							};
						}
					}
				}
				catch(System.Exception e)
				{
					Debug.LogException(e);
					errorcode=e.Message;
				}
				// Set whether parsing succeeded or failed, so waiting ends either way.
				bIsDone=true;
				AndroidJNI.DetachCurrentThread();
			});
			t.Start ();
			// Also stops waiting if the thread dies without setting bIsDone.
			while (!bIsDone && t.IsAlive)
				yield return 0;
			if(!string.IsNullOrEmpty(errorcode)){
				Debug.LogError("API Return False! Error is:"+errorcode);
                yield break;
			}
		} else {
			// On a failed request only errorcode is set; bIsDone stays false.
			errorcode=www.error;
			Debug.LogError("API Failed!"+www.error);
		}
	}

	public IEnumerator GetVideoList(string site,string keyword,int page)
	{
		if (bIsInvoking) {
			Debug.LogWarning("MovieURL is Busy");
			yield break;
		}
		bIsInvoking = true;
		//call api
		string url = GetOnlineVideoListAPI + "&k=" + WWW.EscapeURL(keyword) + "&page=" + page;

		WWW www = new WWW (url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			string content=www.text;
			Thread t=new Thread(()=>{
				AndroidJNI.AttachCurrentThread();
				try
				{
					//use LitJson to parse the data
					LitJson.JsonData json=LitJson.JsonMapper.ToObject(content);
					if((string)json["result"]!="OK")
						throw new System.Exception("API Return not OK:"+(string)json["result"]);
					// Each video entry needs "thumb", "title" and "url".
					LitJson.JsonData videos=json["videos"];
					rel=new object[videos.Count];
					for(int k=0;k<videos.Count;k++)
					{
						rel[k]=new OnlineVideo();
						OnlineVideo ov=rel[k] as OnlineVideo;
						ov.thumb_url=(string)videos[k]["thumb"];
						ov.title=(string)videos[k]["title"];
						ov.url=(string)videos[k]["url"];
					}
				}
				catch(System.Exception e)
				{
					Debug.LogException(e);
					errorcode=e.Message;
				}
				bIsDone=true;
				AndroidJNI.DetachCurrentThread();
			});
			t.Start ();
			while (!bIsDone && t.IsAlive)
				yield return 0;
			if(!string.IsNullOrEmpty(errorcode)){
				Debug.LogError("API Return False! Error is:"+errorcode);
                yield break;
			}
		} else {
			errorcode=www.error;
			Debug.LogError("API Failed!"+www.error);
		}
	}
}
