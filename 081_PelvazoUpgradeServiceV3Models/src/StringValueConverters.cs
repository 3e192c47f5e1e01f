/*
 * Provides a Json.NET converter base that maps a struct model type to and from a bare JSON string
 * through two delegates, and serves both T and T? properties. The sealed subclasses bind that base
 * to their own types.
 */
using System;
using Newtonsoft.Json;

namespace Pelvazo.UpgradeService.V3.Models
{
    /// <summary>
    /// Reads and writes a string-valued model type as its plain JSON string; a JSON null gives null for a nullable
    /// target and the empty value otherwise.
    /// </summary>
    public abstract class StringValueConverter<T> : JsonConverter where T : struct
    {
        private readonly Func<string, T> _fromString;
        private readonly Func<T, string> _toString;

        protected StringValueConverter(Func<string, T> fromString, Func<T, string> toString)
        {
            _fromString = fromString;
            _toString = toString;
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(T) || objectType == typeof(T?);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // For T?, a JSON null returns null at once; for plain T, a null falls through, and the
            // null string is handed to the conversion delegate.
            if (reader.TokenType == JsonToken.Null && objectType == typeof(T?))
                return null;
            // Numbers, objects and other tokens throw, and the message names the token and the
            // reader path; for example, a number read into such a property reports Integer.
            if (reader.TokenType != JsonToken.String && reader.TokenType != JsonToken.Null)
                throw new JsonSerializationException($"Expected a string for {typeof(T).Name}, got {reader.TokenType} at {reader.Path}.");
            return _fromString((string) reader.Value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A value that is not a T, such as a null T? value, is written as JSON null, and so is
            // a conversion that gives null.
            var text = value is T typed ? _toString(typed) : null;
            if (text == null)
                writer.WriteNull();
            else
                writer.WriteValue(text);
        }
    }

    public sealed class DayOfWeekConverter : StringValueConverter<DayOfWeek>
    {
        public DayOfWeekConverter() : base(s => s, v => v) { }
    }

    public sealed class EmailTemplateConverter : StringValueConverter<EmailTemplate>
    {
        public EmailTemplateConverter() : base(s => s, v => v) { }
    }

    public sealed class JobStepTypeConverter : StringValueConverter<JobStepType>
    {
        public JobStepTypeConverter() : base(s => s, v => v) { }
    }
}
