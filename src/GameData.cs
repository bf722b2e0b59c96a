using System.Collections.Generic;
using UnityEngine;

// The game's vehicles with the player's state of them (LocalPlayer loads and saves it); lives across levels.
public class GameData : MonoBehaviour
{
	public List<VehicleProperties> Vehicles= new List<VehicleProperties>();

	private static GameData _instance;

	public static GameData Instance()
	{
		if (_instance == null)
		{
			GameObject go= new GameObject("GameData");
			DontDestroyOnLoad(go);
			_instance= go.AddComponent<GameData>();
			// name, price (below 0: in-app purchase), jobs to unlock, tank, in-app id
			_instance.Add("Pickup", 0, 0, 60, null);
			_instance.Add("Van", 5000, 5, 80, null);
			_instance.Add("Hauler", -1, 0, 200, "vehicle_hauler");
			_instance.Add("Box Truck", 12000, 15, 120, null);
			_instance.Add("Tipper", -1, 0, 200, "vehicle_tipper");
			_instance.Add("Tanker", 25000, 30, 300, null);
			_instance.Add("Semi", 40000, 50, 400, null);
			_instance.Add("Heavy Semi", 60000, 80, 500, null);
			// The first vehicle is the player's from the start, with a full tank.
			_instance.Vehicles[0].Owned= true;
			_instance.Vehicles[0].Fuel= 60;
		}
		return _instance;
	}

	private void Add(string name, int price, int unlock, int tank, string iap)
	{
		VehicleProperties vp= new VehicleProperties();
		vp.ID= Vehicles.Count;
		vp.Name= name;
		vp.Price= price;
		vp.UnlockValue= unlock;
		vp.IAPId= iap;
		EngineProperties ep= new EngineProperties();
		ep.Tank= tank;
		vp.Engines= new EngineProperties[] { ep };
		Vehicles.Add(vp);
	}

	public VehicleProperties GetVehicle(int id)
	{
		return (id >= 0 && id < Vehicles.Count) ? Vehicles[id] : null;
	}

	// Takes off accessories the player no longer owns (0 is the stock part); true when any changed.
	public bool UpdateActiveItems()
	{
		List<int> items= LocalPlayer.Instance().Items;
		bool changed= false;
		foreach (VehicleProperties vp in Vehicles)
		{
			for (int i= 0; i < vp.Accessories.Length; i++)
			{
				if (vp.Accessories[i] != 0 && !items.Contains(vp.Accessories[i]))
				{
					vp.Accessories[i]= 0;
					changed= true;
				}
			}
		}
		return changed;
	}
}
