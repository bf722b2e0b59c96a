using UnityEngine;

// Holds the widgets of a prefab in a fixed order, and its index in a list.
public class WidgetHelper : MonoBehaviour
{
	public UIWidget[] Widgets;
	public int Index;
}
