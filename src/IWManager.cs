/*
 * Holds the active route as destinations plus a current index. Each IWDestination polls IsTarget
 * every frame and reports arrival through TargetReached, which only raises OnTargetReached and
 * does not advance the index.
 */
using UnityEngine;

// Runs the player's route: the targets to drive to, one after the other.
public class IWManager : MonoBehaviour
{
	public class IWRouteData
	{
		public IWDestination[] Targets;
		public int Target;
	}

	public static IWManager Instance;
	public CallbackArg OnTargetReached;
	public IWRouteData Route;

	public void StartRoute(params IWDestination[] targets)
	{
		Route = new IWRouteData();
		Route.Targets = targets;
		SetRouteTarget(0);
	}

	public void SetRouteTarget(int i)
	{
		Route.Target = i;
	}

	public void ClearRoute()
	{
		Route = null;
	}

	public bool IsTarget(IWDestination d)
	{
		return Route != null && Route.Targets[Route.Target] == d;
	}

	public void TargetReached(IWDestination d)
	{
		if (OnTargetReached != null)
		{
			// The arguments, in order, are the destination, the route, the current index and the
			// target count.
			OnTargetReached(new object[] { d, Route, Route.Target, Route.Targets.Length });
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
