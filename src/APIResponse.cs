/*
 * Builds the response from an HTTP error and a body. Any transport error sets the fixed code and
 * leaves the other fields at their defaults. Otherwise ToObject converts the JSON body, and its
 * error, data and time fields are taken out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

// A game server answer: the error code ("HTTP Error" when the request failed) and the data.
public class APIResponse
{
	public string Error;
	public object Data;
	public IDictionary Dict= new Dictionary<string, object>();
	public long Time;

	public APIResponse(string httpError, string text)
	{
		if (!string.IsNullOrEmpty(httpError))
		{
			Error= "HTTP Error";
			return;
		}
		IDictionary root;
		using (JsonDocument doc= JsonDocument.Parse(text))
		{
			root= (IDictionary)ToObject(doc.RootElement);
		}
		// Reading a missing key through IDictionary gives null, so an answer without "error"
		// counts as success.
		Error= root["error"] as string;
		Data= root["data"];
		if (Data is IDictionary) Dict= (IDictionary)Data;
		// Time stays 0 unless "time" is a whole number; APIManager moves its clock offset only
		// when Time is above 0.
		if (root["time"] is long) Time= (long)root["time"];
	}

	public bool IsResponseSuccess()
	{
		return string.IsNullOrEmpty(Error);
	}

	// JSON objects become Dictionary<string, object>, lists List<object>, numbers long (double when fractional).
	private static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.Object:
			Dictionary<string, object> d= new Dictionary<string, object>();
			foreach (JsonProperty p in e.EnumerateObject()) d[p.Name]= ToObject(p.Value);
			return d;
		case JsonValueKind.Array:
			List<object> l= new List<object>();
			foreach (JsonElement i in e.EnumerateArray()) l.Add(ToObject(i));
			return l;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			long n;
			// An integer such as 42 stays a long; 2.5, or an integer too large for long, becomes a
			// double.
			if (e.TryGetInt64(out n)) return n;
			return e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
