using UnityEngine;

// Cargo carried for a job; it reappears when reset.
public class CargoBase : MonoBehaviour
{
	public Job Job;
	public IWCargoCenter CargoCenter;

	public virtual void Reset()
	{
		Job = null;
		gameObject.SetActive(true);
	}
}
