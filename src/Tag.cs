using UnityEngine;

// Attaches a value to a game object.
public class Tag : MonoBehaviour
{
	public int IntValue;
	public object ObjectValue;
}
