// A small replacement of the outside Prime31 plug-in's JSON class (Prime31.Json), written for this
// project from what its callers in src/ParseX use: Json.encode(object) and Json.decode(string).
// The work is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Prime31
{
	public static class Json
	{
		private static readonly JsonWriterOptions writerOptions = new JsonWriterOptions {
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		private static readonly JsonDocumentOptions documentOptions = new JsonDocumentOptions {
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		/// <summary>
		/// JSON text for dictionaries (keys by ToString), lists and arrays, strings, chars, numbers,
		/// bools, enums (as their numbers), DateTime and DateTimeOffset (ISO 8601 strings) and null.
		/// Any other value is written as the string its ToString gives.
		/// </summary>
		public static string encode(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, writerOptions))
				{
					writeValue(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		/// <summary>
		/// Reads JSON text into Dictionary&lt;string, object&gt; for objects, List&lt;object&gt; for
		/// arrays, long for whole numbers (double for others and for whole numbers too big for a
		/// long), string, bool and null. Text that does not parse gives null.
		/// </summary>
		public static object decode(string json)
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

		private static void writeValue(Utf8JsonWriter writer, object obj)
		{
			if (obj == null)
			{
				writer.WriteNullValue();
			}
			else if (obj is string)
			{
				writer.WriteStringValue((string)obj);
			}
			else if (obj is char)
			{
				writer.WriteStringValue(obj.ToString());
			}
			else if (obj is bool)
			{
				writer.WriteBooleanValue((bool)obj);
			}
			else if (obj is Enum)
			{
				writer.WriteNumberValue(Convert.ToInt64(obj));
			}
			else if (obj is int || obj is long || obj is short || obj is sbyte || obj is byte || obj is ushort || obj is uint)
			{
				writer.WriteNumberValue(Convert.ToInt64(obj));
			}
			else if (obj is ulong)
			{
				writer.WriteNumberValue((ulong)obj);
			}
			else if (obj is float)
			{
				float f = (float)obj;
				if (float.IsNaN(f) || float.IsInfinity(f))
				{
					writer.WriteStringValue(f.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				else
				{
					writer.WriteNumberValue(f);
				}
			}
			else if (obj is double)
			{
				double d = (double)obj;
				if (double.IsNaN(d) || double.IsInfinity(d))
				{
					writer.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				else
				{
					writer.WriteNumberValue(d);
				}
			}
			else if (obj is decimal)
			{
				writer.WriteNumberValue((decimal)obj);
			}
			else if (obj is DateTime)
			{
				writer.WriteStringValue((DateTime)obj);
			}
			else if (obj is DateTimeOffset)
			{
				writer.WriteStringValue((DateTimeOffset)obj);
			}
			else if (obj is IDictionary)
			{
				IDictionary dict = (IDictionary)obj;
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					writer.WritePropertyName(entry.Key.ToString());
					writeValue(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (obj is IEnumerable<KeyValuePair<string, object>>)
			{
				// Generic-only dictionaries such as ParseX.ParseObject.
				writer.WriteStartObject();
				foreach (KeyValuePair<string, object> entry in (IEnumerable<KeyValuePair<string, object>>)obj)
				{
					writer.WritePropertyName(entry.Key);
					writeValue(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (obj is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)obj)
				{
					writeValue(writer, item);
				}
				writer.WriteEndArray();
			}
			else
			{
				writer.WriteStringValue(obj.ToString());
			}
		}

		private static object readValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						dict[property.Name] = readValue(property.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(readValue(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					string raw = element.GetRawText();
					long l;
					if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out l))
					{
						return l;
					}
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
}
