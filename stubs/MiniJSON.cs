// Stand-in for the MiniJSON library, handing on to System.Text.Json: objects decode as Hashtable,
// arrays as ArrayList, numbers as double; text that is not JSON decodes to null.
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json)) return Convert(document.RootElement);
		}
		catch (JsonException) { return null; }
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.Object:
			var table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
			return table;
		case JsonValueKind.Array:
			var list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
			return list;
		case JsonValueKind.Number: return e.GetDouble();
		case JsonValueKind.String: return e.GetString();
		case JsonValueKind.True: return true;
		case JsonValueKind.False: return false;
		default: return null;
		}
	}

	public static string jsonEncode(object json) { return JsonSerializer.Serialize(json, options); }
}
