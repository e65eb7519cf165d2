// A small replacement of the outside JsonFx plug-in (JsonFx.Json), written for this project from
// what its callers in src/ use: JsonWriter.Serialize(object) and JsonReader.Deserialize<T>(string).
// The work is handed on to System.Text.Json.
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	/// <summary>
	/// The settings both sides share: public properties and public fields by their C# names,
	/// enums by their names (numbers are read too), floats written so they read back exactly.
	/// </summary>
	internal static class JsonFxSettings
	{
		public static readonly JsonSerializerOptions Options = Create();

		private static JsonSerializerOptions Create()
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.IncludeFields = true;
			options.PropertyNamingPolicy = null;
			options.PropertyNameCaseInsensitive = true;
			options.ReadCommentHandling = JsonCommentHandling.Skip;
			options.AllowTrailingCommas = true;
			options.NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals;
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			options.Converters.Add(new JsonStringEnumConverter());
			options.MakeReadOnly(true);
			return options;
		}
	}

	public class JsonWriter
	{
		/// <summary>
		/// Writes the object as JSON text, by its runtime type; null gives "null".
		/// </summary>
		public static string Serialize(object value)
		{
			if (value == null)
			{
				return "null";
			}
			return JsonSerializer.Serialize(value, value.GetType(), JsonFxSettings.Options);
		}
	}

	public class JsonReader
	{
		/// <summary>
		/// Reads JSON text into a new T; names are matched without regard to case and unknown
		/// names are skipped. Null or blank text gives default(T); text that is not JSON throws.
		/// </summary>
		public static T Deserialize<T>(string value)
		{
			if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
			{
				return default(T);
			}
			return JsonSerializer.Deserialize<T>(value, JsonFxSettings.Options);
		}
	}
}
