/*
 * Provides a write-only Newtonsoft.Json converter that serializes any OneOf value as the value it
 * currently holds.
 */
using Newtonsoft.Json;
using OneOf;
using System;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models.DataSource;

public static class OneOfConverterSettings
{
    /// <summary>
    /// Mutates the given settings and returns that same object, so calls can be chained.
    /// </summary>
    public static JsonSerializerSettings WithOneOfConverter(JsonSerializerSettings settings)
    {
        settings.Converters.Add(new OneOfConverter());
        return settings;
    }
}

public sealed class OneOfConverter : JsonConverter
{
 
    public override bool CanConvert(Type objectType)
        => typeof(OneOf.IOneOf).IsAssignableFrom(objectType);

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        // A null value yields a null inner value, which the serializer writes as JSON null.
        var boxedValue = ((OneOf.IOneOf?)value)?.Value;

        serializer.Serialize(writer, boxedValue);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        // Reading any OneOf through this converter throws.
        throw new NotSupportedException();
    }
}
