using UnityEngine;

// First person view: sits at the Target placeholder inside the vehicle.
public class CameraFreeView : MonoBehaviour
{
	public CarController Controller;
	public Transform Target;

	void LateUpdate()
	{
		if (Target != null)
		{
			transform.position = Target.position;
			transform.rotation = Target.rotation;
		}
	}
}
