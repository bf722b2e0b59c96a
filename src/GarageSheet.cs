using UnityEngine;

// The garage: shows the browsed vehicle's model at the spawn point.
public class GarageSheet : MenuSheet
{
	public GameObject[] VehiclePrefabs; // by vehicle id
	public Transform SpawnPoint;
	public Color[] Colors;

	private GameObject _vehicle;
	private int _vehicleId;
	private int _color;

	public void SpawnVehicle(int id)
	{
		if (_vehicle != null) Destroy(_vehicle);
		_vehicleId= id;
		_vehicle= Instantiate(VehiclePrefabs[id], SpawnPoint.position, SpawnPoint.rotation) as GameObject;
		ResetProperties();
	}

	// Shows the accessories the vehicle has on.
	public void ResetProperties()
	{
		if (_vehicle == null) return;
		VehicleProperties vp= GameData.Instance().GetVehicle(_vehicleId);
		foreach (AccessoryProperties ap in _vehicle.GetComponentsInChildren<AccessoryProperties>(true))
		{
			ap.Show(vp.Accessories[(int)ap.Type] == ap.ID);
		}
	}

	// Paints the shown vehicle in the next colour.
	public void ColorVehicle()
	{
		if (_vehicle == null || Colors.Length == 0) return;
		_color= (_color + 1) % Colors.Length;
		foreach (Renderer r in _vehicle.GetComponentsInChildren<Renderer>(true))
		{
			r.material.color= Colors[_color];
		}
	}
}
