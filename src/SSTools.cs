/*
 * Reads typed values from a server answer's dictionary, turning a null entry into null, 0, 0f or
 * false. It also builds a device line from the operating system description and architecture.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

// Readers for server answers (missing keys give the type's empty value) and the device line.
public static class SSTools
{
	public static string GetDictString(string key, IDictionary dict)
	{
		object o= dict[key];
		return o == null ? null : o.ToString();
	}

	public static int GetDictInt(string key, IDictionary dict)
	{
		object o= dict[key];
		// A value that cannot be converted, such as the string "abc", throws instead of giving 0.
		return o == null ? 0 : Convert.ToInt32(o);
	}

	public static float GetDictFloat(string key, IDictionary dict)
	{
		object o= dict[key];
		return o == null ? 0f : Convert.ToSingle(o);
	}

	public static bool GetDictBool(string key, IDictionary dict)
	{
		object o= dict[key];
		return o != null && Convert.ToBoolean(o);
	}

	public static string GetDeviceDescription()
	{
		return RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture;
	}
}
