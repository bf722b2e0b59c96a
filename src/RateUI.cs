using System;
using UnityEngine;

// The box asking the player to rate the game for a reward.
public class RateUI : MonoBehaviour
{
	public UILabel Reward;

	private Action _onOk;
	private Action _onCancel;

	public void Show(int adValue, Action onOk, Action onCancel)
	{
		_onOk= onOk;
		_onCancel= onCancel;
		Reward.text= "Rate the game and get $" + adValue;
		gameObject.SetActive(true);
	}

	void OnOk()
	{
		gameObject.SetActive(false);
		_onOk();
	}

	void OnCancel()
	{
		gameObject.SetActive(false);
		_onCancel();
	}
}
