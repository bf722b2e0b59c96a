using UnityEngine;

// The player in the world; the last awakened one is the instance.
public class IWPlayer : MonoBehaviour
{
	public static IWPlayer Instance;

	void Awake() { Instance = this; }
}
