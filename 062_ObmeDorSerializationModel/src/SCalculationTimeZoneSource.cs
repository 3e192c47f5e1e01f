/*
 * Time zone source, made of a source kind and an optional string value.
 */
namespace ObmeDor.SerializationModel
{
    public class SCalculationTimeZoneSource
    {
        public SCalculationTimeZoneSourceType Type { get; set; }
        public string? Value { get; set; }
    }
}
