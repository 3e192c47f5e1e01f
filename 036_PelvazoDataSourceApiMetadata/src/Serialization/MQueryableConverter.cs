/*
 * Reads an MQueryable from JSON given either as a bare boolean or as an object; writing is
 * disabled.
 */
using System;

using Newtonsoft.Json;

namespace Pelvazo.DataSource.Api.Metadata.Serialization;

internal class MQueryableConverter : JsonConverter
{
  public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
  {
    // A boolean token such as true becomes MConstantQueryable(true).
    if (reader.TokenType == JsonToken.Boolean)
    {
      return new MConstantQueryable((bool)reader.Value!);
    }
    if (reader.TokenType == JsonToken.StartObject)
    {
      // CanConvert excludes MOptionedQueryable, so this nested call does not come back into this
      // converter.
      return serializer.Deserialize<MOptionedQueryable>(reader)!;
    }
    // Any other token, including null, raises ArgumentException.
    throw new ArgumentException("Could not deserialize object");
  }

  public override bool CanWrite => false;

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    throw new NotSupportedException();
  }

  public override bool CanConvert(Type objectType)
  {
    return typeof(MQueryable).IsAssignableFrom(objectType) && !typeof(MOptionedQueryable).IsAssignableFrom(objectType);
  }
}
