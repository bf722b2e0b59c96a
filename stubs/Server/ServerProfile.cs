// Stands in for a profile record of the game's server, kept in memory.
using System.Collections.Generic;

public class ServerProfile
{
    public int Id;
    public string Name;
    public string UniqueId;
    public string SaveKey;
    public string Save= string.Empty;
    public string Token;
    public int Funds= 1000;
    public int Jobs;
    public float FuelPrice= 1.5f;
    public int AdValue= 10;
    public int StatSerial;
    public bool Secure;
    public bool Rated;
    public string Info;
    public List<int> Items= new List<int>();
    public List<int[]> Vehicles= new List<int[]>();   // [id, jobs, mileage]
    public List<string> Iap= new List<string>();
}
