using UnityEngine;

// A point of the traffic path; its forward is the driving direction.
public class TrafficWaypoint : MonoBehaviour
{
	public Transform Transf
	{
		get { return transform; }
	}
}
