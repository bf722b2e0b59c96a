using UnityEngine;

// Settings of a camera placeholder: the share of the height the follow camera looks at.
public class CameraSettings : MonoBehaviour
{
	public float HeightRatio = 0.5f;
}
