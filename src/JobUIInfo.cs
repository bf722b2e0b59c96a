/*
 * Shows a job's cargo name on a UI widget that follows a target transform; SetJobInfo needs the
 * components that Awake caches, and leaves the widget fully transparent.
 */
using UnityEngine;

/// <summary>
/// Infos about a job
/// </summary>
public class JobUIInfo : MonoBehaviour
{
	public UILabel	Cargo;
	public UILabel	Destination;
	public UILabel	Reward;
	public UILabel	Distance;

	UIFollowTarget	_ftarget;
	UIWidget		_w;

	void Awake()
	{
		_ftarget = GetComponent<UIFollowTarget>();
		_w = GetComponent<UIWidget>();
	}

	public UIWidget Widget	{  get { return _w; } }

	public void SetJobInfo(Job j, Transform target)
	{
		Cargo.text = j.Name;
		_ftarget.target = target;
		_ftarget.enabled = true;
		Widget.alpha = 0;
	}

	void Update()
	{
		if (IWPlayer.Instance != null) {
		}
	}
}
