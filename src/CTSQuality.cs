/// <summary>
/// Three quality levels, declared from low to high.
/// </summary>
public enum CTSQuality
{
	eLow,
	eMedium,
	eHigh
}
