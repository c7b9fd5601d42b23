// Stand-in for MiniJSON: decodes through System.Text.Json into Hashtable, ArrayList, string, double, bool and null.
using System;
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
	// Like MiniJSON, null when the text is no JSON.
	public static object jsonDecode(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return convert(doc.RootElement);
		}
		catch (Exception)
		{
			return null;
		}
	}

	static object convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = convert(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement v in e.EnumerateArray())
					list.Add(convert(v));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
