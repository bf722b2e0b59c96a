using UnityEngine;

// A paint for the vehicle body.
public class PaintProperties
{
	public Material Mat;
}
