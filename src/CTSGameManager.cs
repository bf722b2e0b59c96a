using UnityEngine;
using System.Collections.Generic;

// Game manager of the world: main camera, the player's vehicle, object cache and taking jobs.
public class CTSGameManager : GameManager
{
	public Camera MainCamera;
	public VehicleInputManager VIM;

	Dictionary<string, List<GameObject>> _cache = new Dictionary<string, List<GameObject>>();

	// Reuses a released object of that key, or instantiates the prefab.
	public GameObject CreateCacheObject(string key, GameObject prefab, Vector3 pos, Quaternion rot)
	{
		List<GameObject> l;
		if (_cache.TryGetValue(key, out l) && l.Count > 0) {
			GameObject g = l[l.Count - 1];
			l.RemoveAt(l.Count - 1);
			g.transform.position = pos;
			g.transform.rotation = rot;
			g.SetActive(true);
			return g;
		}
		return Instantiate(prefab, pos, rot) as GameObject;
	}

	public void ReleaseCacheObject(string key, GameObject go)
	{
		List<GameObject> l;
		if (!_cache.TryGetValue(key, out l)) {
			l = new List<GameObject>();
			_cache.Add(key, l);
		}
		go.SetActive(false);
		l.Add(go);
	}

	// The player's vehicle takes the cargo with the job, and the route to its destination starts.
	public void OnTakeJobDestination(Job job, JobDestination jd, IWCargoCenter cc, CargoBase cb)
	{
		cb.Job = job;
		cb.CargoCenter = cc;
		if (VIM != null) VIM.AttachCargo(cb);
		// Route targets are named after the destination path, e.g. "Destination_127_105".
		GameObject d = GameObject.Find("Destination_" + job.Destination);
		IWManager.Instance.StartRoute(d.GetComponent<IWDestination>());
	}
}
