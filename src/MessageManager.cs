/*
 * Queues title and text pairs and shows them one at a time in the box. Adding a pair shows it at
 * once only while the box is hidden. OK hides the box and then shows the next queued pair, so with
 * nothing queued the box stays hidden.
 */
using System.Collections.Generic;
using UnityEngine;

// Shows messages in the message box one at a time; OK shows the next.
public class MessageManager : MonoBehaviour
{
	public MessageUI Box;
	public UILabel Title;
	public UILabel Text;

	private List<string[]> _waiting= new List<string[]>();

	private static MessageManager _instance;
	public static MessageManager Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance= this;
	}

	public void AddMessage(string text, string title)
	{
		_waiting.Add(new string[] { title, text });
		if (!Box.gameObject.activeSelf) ShowNext();
	}

	void OnOk()
	{
		Box.gameObject.SetActive(false);
		ShowNext();
	}

	private void ShowNext()
	{
		if (_waiting.Count == 0) return;
		Title.text= _waiting[0][0];
		Text.text= _waiting[0][1];
		_waiting.RemoveAt(0);
		Box.gameObject.SetActive(true);
	}
}
