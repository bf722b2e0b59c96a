/*
 * Blinks the lamps for the chosen sides. SetDirLights sets the lamps at once and restarts the
 * timer. While either side is on, Update toggles the lamps every BlinkTime seconds, and each
 * change is reported to the callback.
 */
using UnityEngine;

// Blinks the left or right signal lamps; the callback hears left, right and whether the lamps are lit.
public class TurnSignals : MonoBehaviour
{
	public GameObject[] LeftLamps = new GameObject[0];
	public GameObject[] RightLamps = new GameObject[0];
	public float BlinkTime = 0.4f;
	public bool Left;
	public bool Right;

	private bool _lit;
	private float _timer;
	private CallbackArg _callback;

	public void SetSignalsCallback(CallbackArg cb)
	{
		_callback = cb;
	}

	public void SetDirLights(bool left, bool right)
	{
		Left = left;
		Right = right;
		_timer = 0f;
		// Turning both sides off switches every lamp off, and Update then stops toggling.
		SetLit(left || right);
	}

	void Update()
	{
		if (Left || Right)
		{
			_timer += Time.deltaTime;
			if (_timer >= BlinkTime)
			{
				_timer = 0f;
				SetLit(!_lit);
			}
		}
	}

	void SetLit(bool lit)
	{
		_lit = lit;
		foreach (GameObject go in LeftLamps)
		{
			go.SetActive(lit && Left);
		}
		foreach (GameObject go in RightLamps)
		{
			go.SetActive(lit && Right);
		}
		if (_callback != null)
		{
			_callback(new object[] { Left, Right, lit });
		}
	}
}
