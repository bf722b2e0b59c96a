/*
 * A static handle to the HUD's fuel slider, set in Awake and cleared on destroy only by that same
 * instance.
 */
using UnityEngine;

// The in-game HUD's shared widgets.
public class GameMenuHelper : MonoBehaviour
{
	public static GameMenuHelper Instance;
	public UISlider Fuel;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
