/*
 * Default option value and caption. Required.Always makes Json.NET fail deserialization when
 * either is missing or null.
 */
using Newtonsoft.Json;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MDefaultOption
  {
    [JsonProperty(Required = Required.Always)]
    public required object Value { get; set; }
    [JsonProperty(Required = Required.Always)]
    public required string Caption { get; set; }
  }
}
