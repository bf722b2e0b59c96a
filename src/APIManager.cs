using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Client of the game server: posts requests and calls back on the main thread.
public class APIManager : MonoBehaviour
{
	// Server clock minus local clock in seconds, from the last answer.
	public int Offset= 0;

	private int _dux= 0;

	private static APIManager _instance= null;
	public static APIManager Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance= this;
	}

	// Base address: PlayerPrefs "ServerUrl", else env GAME_SERVER_URL, else the server stand-in on this machine.
	public static string BaseUrl
	{
		get
		{
			string url= PlayerPrefs.GetString("ServerUrl", string.Empty);
			if (string.IsNullOrEmpty(url)) url= Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url)) url= "http://localhost:8642/";
			return url.TrimEnd('/');
		}
	}

	// Restarts the request numbering of the session.
	public void ResetDux()
	{
		_dux= 0;
	}

	public void SendRequest(string path, Dictionary<string, object> args, Action<APIResponse> callback, object state= null)
	{
		WWWForm form= new WWWForm();
		foreach (KeyValuePair<string, object> a in args)
		{
			form.AddField(a.Key, a.Value == null ? string.Empty : a.Value.ToString());
		}
		form.AddField("dux", (_dux++).ToString());

		StartCoroutine(Post(BaseUrl + path, form, callback));
	}

	private IEnumerator Post(string url, WWWForm form, Action<APIResponse> callback)
	{
		WWW www= new WWW(url, form);
		yield return www;

		APIResponse r= new APIResponse(www.error, www.text);
		// Any server answer means online; a failed request means offline.
		LocalPlayer.Instance().Online= r.Error != "HTTP Error";
		if (r.Time > 0)
		{
			Offset= (int)(r.Time - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		}
		callback(r);
	}
}
