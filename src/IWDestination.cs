using UnityEngine;

// A place on a route; reports the player (IWPlayer) coming within Radius while it is the current target.
public class IWDestination : MonoBehaviour
{
	public float Radius = 10f;

	void Update()
	{
		IWManager iw = IWManager.Instance;
		if (iw != null && iw.IsTarget(this) && IWPlayer.Instance != null &&
			Vector3.Distance(IWPlayer.Instance.transform.position, transform.position) < Radius)
		{
			iw.TargetReached(this);
		}
	}
}
