// A company a job's cargo can be delivered to.
public class JobDestination
{
	public int Idx;
	public string Name;
	public int Simpledistance;
	public int Reward;
}
