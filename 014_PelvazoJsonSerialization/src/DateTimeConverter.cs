/*
 * Writes DateTime and DateTimeOffset values, and their nullable forms, as a small object with a
 * "$type" name and a round-trip "O" formatted "value" string. Reading falls back to Json.NET's
 * built-in handling because CanRead is false.
 */
using System;
using Newtonsoft.Json;

namespace Pelvazo.JsonSerialization
{
    public class DateTimeConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName("$type");
            writer.WriteValue(typeof(DateTime).FullName);

            writer.WritePropertyName("value");
            // Unspecified kinds get a "Z" appended so they are marked as UTC, e.g.
            // 2020-01-02T03:04:05.0000000 becomes 2020-01-02T03:04:05.0000000Z. Utc and Local
            // values and DateTimeOffset already carry their zone or offset in the "O" format.
            writer.WriteValue(
                value is DateTime dateTimeValue
                    ? dateTimeValue.Kind == DateTimeKind.Unspecified
                        ? dateTimeValue.ToString("O") + "Z"
                        : dateTimeValue.ToString("O")
                    : value is DateTimeOffset dateTimeOffsetValue
                        ? dateTimeOffsetValue.ToString("O")
                        : throw new ArgumentOutOfRangeException(nameof(value), value, "Unexpected value type"));

            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("Unnecessary because CanRead is false. The type will skip the converter.");
        }

        public override bool CanRead => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?)
                || objectType == typeof(DateTimeOffset) || objectType == typeof(DateTimeOffset?);
        }
    }
}
