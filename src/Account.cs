/*
 * Runs login, registration and a repeating heartbeat as Unity coroutines against one account
 * endpoint, so each must be started with StartCoroutine. Each reports back through a callback that
 * gets either the request's error text or the "result" string from the server's JSON, both through
 * the same string parameter.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Account 
{
	public delegate void OnLoginFinished(string result);
	public delegate void OnRegisterFinished(string result);
	public delegate void OnHeartBeat(string result);
	/// <summary>
	/// Each request appends an action code and the escaped account, so logging in as bob requests
	/// url + "li&amp;a=bob".
	/// </summary>
	public string url = "https://www.cinema-portal.example/usraccount.php?a=";
	

	public IEnumerator doLogin(string account, string psw, OnLoginFinished callback)
	{
		WWWForm form = new WWWForm();
		// Only the password goes in the POST body; the account travels in the query string.
		form.AddField("p", psw);
		WWW www = new WWW(url + "li&a=" + WWW.EscapeURL(account), form);
		
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error)) //有错误
		{
			Debug.Log("Login Failed:" + www.error);
			if (callback != null)
				callback( www.error );
			yield break;
		}

		JsonData data = JsonMapper.ToObject(www.text);

		if (callback != null )
			callback( (string) data["result"] );
	}

	public IEnumerator doRegister(string account, string psw, OnRegisterFinished callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("p", psw);
		WWW www = new WWW(url + "r&a=" + WWW.EscapeURL(account), form);
		
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error)) //有错误
		{
			Debug.Log("Login Failed:" + www.error);
			if (callback != null )
				callback( www.error );
			yield break;
		}
		
		JsonData data = JsonMapper.ToObject(www.text);
		
		if (callback != null )
			callback( (string) data["result"] );
	}

	public IEnumerator doHeartBeat(string account, OnHeartBeat callback)
	{

		// Polls again every 60 seconds until a request fails; a failure makes one callback and
		// then ends the coroutine.
		while (true) {
			WWW www = new WWW(url + "h&a=" + WWW.EscapeURL(account));
			
			yield return www;
			
			if (!string.IsNullOrEmpty(www.error)) { //有错误
				Debug.Log("Login Failed:" + www.error);
				if (callback != null)
					callback (www.error);
				yield break;
			}
			
			JsonData data = JsonMapper.ToObject (www.text);
			
			if (callback != null)
				callback ((string)data ["result"]);
			
			yield return new WaitForSeconds (60);
		}
	}

}
