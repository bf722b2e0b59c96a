using UnityEngine;

// Base of the scene's game manager; the last awakened one is the instance.
public class GameManager : MonoBehaviour
{
	static GameManager _instance;

	public static GameManager Instance() { return _instance; }

	protected virtual void Awake() { _instance = this; }
}
