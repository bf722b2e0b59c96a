using System.Collections.Generic;
using UnityEngine;

// The menu's notification line: shows each text in turn for ShowTime seconds.
public class Notification : MonoBehaviour
{
	public UILabel Label;
	public AudioClip Sound;
	public float ShowTime= 3f;
	public List<string> Waiting= new List<string>();

	private float _hideAt;

	// sound: the text comes with the notification sound.
	public void Add(string text, bool sound)
	{
		Waiting.Add(text);
		if (sound) NGUITools.PlaySound(Sound);
	}

	void Update()
	{
		if (Time.time < _hideAt) return;
		if (Waiting.Count > 0)
		{
			Label.text= Waiting[0];
			Waiting.RemoveAt(0);
			_hideAt= Time.time + ShowTime;
		}
		else
		{
			Label.text= string.Empty;
		}
	}
}
