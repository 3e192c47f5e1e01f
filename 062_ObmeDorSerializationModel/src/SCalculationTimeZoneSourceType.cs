/*
 * Three sources numbered 0 to 2, with InputColumn as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SCalculationTimeZoneSourceType
    {
        InputColumn,
        Parameter,
        TimeZoneId
    }
}
