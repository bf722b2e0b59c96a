/*
 * Keeps the local player's state in one object that the first Instance call creates, that survives
 * scene loads and that loads from PlayerPrefs at once. Save writes the profile as separate
 * preference keys and everything else as one text of key=value lines. Load and LoadServerSave pass
 * that text to Read, which rejects the whole text if any line lacks '=' or has an unknown key.
 * Vehicle lines change entries looked up in the given GameData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The player on this device: profile, funds, jobs and vehicles, kept in PlayerPrefs.
public class LocalPlayer : MonoBehaviour
{
	public Profile ActiveProfile= new Profile();
	public int VehicleID;
	public int Funds;
	public int Jobs;
	public int Fuel;
	public float FuelPrice;
	public int AdValue;
	public string Token;
	public bool Rated;
	public bool Online;
	public CTSQuality GameQuality;
	public bool LoadAdOnLevelLoad;
	public List<int> UsedDestinations= new List<int>();
	public List<int> Items= new List<int>();
	public List<string> Iap= new List<string>();

	private static LocalPlayer _instance;

	// Made on first use, lives across levels.
	public static LocalPlayer Instance()
	{
		if (_instance == null)
		{
			GameObject go= new GameObject("LocalPlayer");
			DontDestroyOnLoad(go);
			_instance= go.AddComponent<LocalPlayer>();
			_instance.Load(GameData.Instance());
		}
		return _instance;
	}

	public void ClearItems() { Items.Clear(); }
	public void AddItem(int id) { Items.Add(id); }
	public void ClearIap() { Iap.Clear(); }
	public void AddIap(string id) { Iap.Add(id); }

	// The server save is the text Save keeps locally.
	public bool LoadServerSave(IDictionary dict, GameData data, int offset)
	{
		// Returns false when the "save" entry is missing or is not a string, because the cast then
		// yields null and Read rejects empty text.
		return Read(dict["save"] as string, data);
	}

	private void Load(GameData data)
	{
		Profile p= ActiveProfile;
		// When a key is missing, ID falls back to -1, the strings to null and the flags to false.
		p.ID= PlayerPrefs.GetInt("ProfileID", -1);
		p.Name= PlayerPrefs.GetString("ProfileName", null);
		p.UniqueId= PlayerPrefs.GetString("ProfileUniqueId", null);
		p.SaveKey= PlayerPrefs.GetString("ProfileSaveKey", null);
		p.Saved= PlayerPrefs.GetInt("ProfileSaved", 0) == 1;
		p.StatSerial= PlayerPrefs.GetInt("ProfileStatSerial", 0);
		p.Secure= PlayerPrefs.GetInt("ProfileSecure", 0) == 1;
		// With an empty save, every other field keeps its current value, because Read returns
		// false at once.
		Read(PlayerPrefs.GetString("Save", string.Empty), data);
	}

	public void Save(GameData data)
	{
		Profile p= ActiveProfile;
		PlayerPrefs.SetInt("ProfileID", p.ID);
		PlayerPrefs.SetString("ProfileName", p.Name);
		PlayerPrefs.SetString("ProfileUniqueId", p.UniqueId);
		PlayerPrefs.SetString("ProfileSaveKey", p.SaveKey);
		PlayerPrefs.SetInt("ProfileSaved", p.Saved ? 1 : 0);
		PlayerPrefs.SetInt("ProfileStatSerial", p.StatSerial);
		PlayerPrefs.SetInt("ProfileSecure", p.Secure ? 1 : 0);
		PlayerPrefs.SetString("Save", Write(data));
		PlayerPrefs.Save();
	}

	// One "key=value" line each; a vehicle is "V=id,owned,fuel,jobs,mileage".
	private string Write(GameData data)
	{
		CultureInfo c= CultureInfo.InvariantCulture;
		// Floats use the invariant culture so the decimal point is kept whatever the device
		// locale. Rated is written as True or False, which bool.Parse reads back.
		string s= "VehicleID=" + VehicleID + "\nFunds=" + Funds + "\nJobs=" + Jobs + "\nFuel=" + Fuel
			+ "\nFuelPrice=" + FuelPrice.ToString(c) + "\nAdValue=" + AdValue + "\nToken=" + Token
			+ "\nRated=" + Rated + "\nGameQuality=" + (int)GameQuality
			+ "\nItems=" + string.Join(",", Items) + "\nIap=" + string.Join(",", Iap)
			+ "\nUsed=" + string.Join(",", UsedDestinations);
		foreach (VehicleProperties vp in data.Vehicles)
		{
			// Example: vehicle 3, owned, with 12.5 fuel, 4 jobs and 900 mileage is written as
			// "V=3,True,12.5,4,900".
			s+= "\nV=" + vp.ID + "," + vp.Owned + "," + vp.Fuel.ToString(c) + "," + vp.Jobs + "," + vp.Mileage;
		}
		return s;
	}

	/// <summary>
	/// These are the keys Write produces, and Read refuses a text that contains any other key.
	/// </summary>
	private static readonly string[] Keys= { "VehicleID", "Funds", "Jobs", "Fuel", "FuelPrice", "AdValue", "Token",
		"Rated", "GameQuality", "Items", "Iap", "Used", "V" };

	private bool Read(string save, GameData data)
	{
		if (string.IsNullOrEmpty(save)) return false;
		CultureInfo c= CultureInfo.InvariantCulture;
		string[] lines= save.Split('\n');
		// The whole text is checked before anything is assigned.
		foreach (string line in lines)
		{
			int eq= line.IndexOf('=');
			// A line with nothing before '=' fails this check. So does the empty line left by a
			// trailing newline, which has no '=' at all.
			if (eq < 0 || System.Array.IndexOf(Keys, line.Substring(0, eq)) < 0) return false;
		}
		foreach (string line in lines)
		{
			int eq= line.IndexOf('=');
			string v= line.Substring(eq + 1);
			// A later line overwrites an earlier line with the same key, and keys that are left
			// out keep their current values.
			switch (line.Substring(0, eq))
			{
				case "VehicleID": VehicleID= int.Parse(v); break;
				case "Funds": Funds= int.Parse(v); break;
				case "Jobs": Jobs= int.Parse(v); break;
				case "Fuel": Fuel= int.Parse(v); break;
				case "FuelPrice": FuelPrice= float.Parse(v, c); break;
				case "AdValue": AdValue= int.Parse(v); break;
				case "Token": Token= v; break;
				case "Rated": Rated= bool.Parse(v); break;
				case "GameQuality": GameQuality= (CTSQuality)int.Parse(v); break;
				case "Items": Items= Ints(v); break;
				case "Iap": Iap= new List<string>(v.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)); break;
				case "Used": UsedDestinations= Ints(v); break;
				case "V":
					// Without game data the vehicle lines are skipped, but the other lines still
					// load.
					if (data == null) break;
					string[] f= v.Split(',');
					VehicleProperties vp= data.GetVehicle(int.Parse(f[0]));
					vp.Owned= bool.Parse(f[1]);
					vp.Fuel= float.Parse(f[2], c);
					vp.Jobs= int.Parse(f[3]);
					vp.Mileage= int.Parse(f[4]);
					break;
			}
		}
		return true;
	}

	private static List<int> Ints(string v)
	{
		List<int> l= new List<int>();
		// Empty entries are dropped, so "" gives an empty list and "1,,2" gives [1, 2].
		foreach (string s in v.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) l.Add(int.Parse(s));
		return l;
	}
}
