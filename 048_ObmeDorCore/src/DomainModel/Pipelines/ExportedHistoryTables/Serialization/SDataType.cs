namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

/// <summary>
///     Describes a datatype
/// </summary>
public class SDataType
{
    /// <summary>
    ///     The primitive type of this data type
    /// </summary>
    public required SPrimitiveType PrimitiveType { get; set; }

    /// <summary>
    ///     For a string or binary datatype, the number of octets it consumes
    /// </summary>
    public required int Length { get; set; }

    /// <summary>
    ///     For a datetime, the time zone
    /// </summary>
    public required string TimeZoneId { get; set; }
}
