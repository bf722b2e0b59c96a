// Values handed from one level to the next.
public static class CTSGlobals
{
	public static string NextLevelName;
}
