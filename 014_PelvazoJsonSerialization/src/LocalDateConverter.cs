/*
 * Writes NodaTime LocalDate values as {"$type":"LocalDate","value":"yyyy-MM-dd"}. It reads back
 * either that object or a bare date string, with JSON null mapping to null.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NodaTime;

namespace Pelvazo.JsonSerialization
{
    public class LocalDateConverter : JsonConverter<LocalDate?>
    {
        public override void WriteJson(JsonWriter writer, LocalDate? value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName("$type");
            writer.WriteValue("LocalDate");

            writer.WritePropertyName("value");
            writer.WriteValue(value.Value.ToString("yyyy-MM-dd", serializer.Culture));

            writer.WriteEndObject();
        }

        public override LocalDate? ReadJson(JsonReader reader, Type objectType, LocalDate? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.None || reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // For an object token, JObject.Load consumes the whole object and only its "value"
            // string is parsed. "$type" is not checked.
            return reader.TokenType == JsonToken.String ? ParseLocalDate((string)reader.Value)
                : ParseLocalDate(JObject.Load(reader).Value<string>("value"));
        }

        private static LocalDate ParseLocalDate(string value)
        {
            // Splits on '-' and parses each part, e.g. "2021-03-07" gives 2021, 3 and 7 for year,
            // month and day.
            var yearMonthDay = value.Split('-').Select(int.Parse).ToArray();

            return new LocalDate(yearMonthDay[0], yearMonthDay[1], yearMonthDay[2]);
        }
    }
}
