using UnityEngine;

// Scene-wide holder of the destination map positions, the cargo centre and the menu's sheets.
public class Sheet_913_manager : MonoBehaviour
{
	public static Sheet_913_manager _instance;

	public Vector2[] gameDes;               // map position per destination index, zero if none
	public IWCargoCenter cen;
	public GameObject[] Sheets;             // one per Sheet value

	Sheet _next;

	// Setting it activates that sheet and deactivates the others.
	public Sheet NextSheet_
	{
		get { return _next; }
		set {
			_next = value;
			for (int i = 0; i < Sheets.Length; i++) {
				if (Sheets[i] != null) Sheets[i].SetActive(i == (int)value);
			}
		}
	}

	void Awake() { _instance = this; }
}
