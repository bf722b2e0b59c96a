using UnityEngine;

// Top view: keeps its offset above the vehicle it is parented to, without turning with it.
public class CameraTopFollow : MonoBehaviour
{
	private Vector3 _offset;
	private Quaternion _rotation;

	public void Reset()
	{
		_offset = transform.position - transform.parent.position;
		_rotation = transform.rotation;
	}

	void LateUpdate()
	{
		if (transform.parent != null)
		{
			transform.position = transform.parent.position + _offset;
			transform.rotation = _rotation;
		}
	}
}
