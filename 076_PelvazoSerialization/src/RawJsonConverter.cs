using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// Writes a RawJson's text into the output as JSON as it stands, and reads any JSON value back
	/// as its text.
	/// </summary>
	public class RawJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => objectType == typeof(RawJson);

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value == null)
			{
				writer.WriteNull();
				return;
			}

			writer.WriteRawValue(((RawJson)value).Value);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;

			return new RawJson(JToken.ReadFrom(reader).ToString(Formatting.None));
		}
	}
}
