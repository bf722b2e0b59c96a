using System.Collections.Generic;

// A cargo job: what, how heavy, where it may go and where it goes.
public class Job
{
	public string Name;
	public int Weight;
	public List<JobDestination> Destinations = new List<JobDestination>();
	public string DestinationCompany;
	public string DestinationCompanyIcon;
	public string Destination;              // path "x_y" of the destination

	// The destination with that Idx, or null.
	public JobDestination GetDestinationID(int idx)
	{
		foreach (JobDestination jd in Destinations) {
			if (jd.Idx == idx) return jd;
		}
		return null;
	}
}
