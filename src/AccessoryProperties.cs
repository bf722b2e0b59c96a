using UnityEngine;

// An accessory part on the vehicle, shown when its ID is the one equipped for its type.
public class AccessoryProperties : MonoBehaviour
{
	public enum AccessoryType
	{
		engine
	}

	public AccessoryType Type;
	public int ID;

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}
}
