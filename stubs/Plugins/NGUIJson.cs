// A small replacement of the outside NGUI plug-in's JSON class (NGUIJson), written for this project
// from what its caller in src/ArduinoController.cs uses: NGUIJson.jsonDecode(string).
// The parsing is handed on to the Prime31.Json replacement beside it.
using System.Collections;
using System.Collections.Generic;

public class NGUIJson
{
	/// <summary>
	/// Reads JSON text into a Hashtable for objects, an ArrayList for arrays, double for numbers,
	/// string, bool and null. Text that does not parse gives null.
	/// </summary>
	public static object jsonDecode(string json)
	{
		return convert(Prime31.Json.decode(json));
	}

	private static object convert(object value)
	{
		Dictionary<string, object> dict = value as Dictionary<string, object>;
		if (dict != null)
		{
			Hashtable table = new Hashtable();
			foreach (KeyValuePair<string, object> pair in dict)
			{
				table[pair.Key] = convert(pair.Value);
			}
			return table;
		}
		List<object> items = value as List<object>;
		if (items != null)
		{
			ArrayList list = new ArrayList();
			foreach (object item in items)
			{
				list.Add(convert(item));
			}
			return list;
		}
		return value is long ? (double)(long)value : value;
	}
}
