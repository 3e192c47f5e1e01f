/*
 * Serialized SQL type: its kind, a length for string and binary, and a time zone for datetime.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    internal class SDataType
    {
        public SPrimitiveType PrimitiveType { get; set; }
        public int Length { get; set; }
        public string? TimeZoneId { get; set; }
    }
}
