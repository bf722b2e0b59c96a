using UnityEngine;

// Follows the target from behind at Distance and Height, looking at TargetHeightRatio of Height.
// An orbit turned by the player springs back unless LockWhenOrbited holds it.
public class CameraSmoothFollow : MonoBehaviour
{
	public Transform Target;
	public float Distance = 10f;
	public float Height = 3f;
	public float TargetHeightRatio = 0.5f;
	public bool LockWhenOrbited;
	public float Orbit;
	public float Damping = 5f;

	public void Reset()
	{
		Place(1f);
	}

	void LateUpdate()
	{
		if (!LockWhenOrbited)
		{
			Orbit = Mathf.MoveTowards(Orbit, 0f, 180f * Time.deltaTime);
		}
		Place(Damping * Time.deltaTime);
	}

	void Place(float t)
	{
		if (Target == null)
		{
			return;
		}
		Vector3 back = Quaternion.AngleAxis(Orbit, Vector3.up) * -Target.forward;
		Vector3 pos = Target.position + back * Distance + Vector3.up * Height;
		transform.position = Vector3.Lerp(transform.position, pos, t);
		transform.rotation = Quaternion.LookRotation(Target.position + Vector3.up * (Height * TargetHeightRatio) - transform.position);
	}
}
