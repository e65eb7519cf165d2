// A small replacement of the outside NGUI plug-in's JSON class (NGUIJson), written for this project
// from what its caller in src/ArduinoController.cs uses: NGUIJson.jsonDecode(string).
// The work is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Text.Json;

public class NGUIJson
{
	private static readonly JsonDocumentOptions documentOptions = new JsonDocumentOptions {
		AllowTrailingCommas = true,
		CommentHandling = JsonCommentHandling.Skip
	};

	/// <summary>
	/// Reads JSON text into a Hashtable for objects, an ArrayList for arrays, double for numbers,
	/// string, bool and null. Text that does not parse gives null.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json, documentOptions))
			{
				return readValue(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	private static object readValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = readValue(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(readValue(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
