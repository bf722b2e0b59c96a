// The player's server profile.
public class Profile
{
	public int ID= -1;
	public string Name;
	public string UniqueId;
	public string SaveKey;
	public bool Saved;
	public int StatSerial;
	public bool Secure;
}
