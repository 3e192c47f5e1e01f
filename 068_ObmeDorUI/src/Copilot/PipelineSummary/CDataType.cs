using System;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// A column data type as the assistant sees it. Length applies to string and binary, TimeZoneId to
/// date-time, ReferencedType and ReferencedPipeline to picklists; the rest stay null.
/// </summary>
public record CDataType
{
    public SPrimitiveType PrimitiveType { get; init; }
    public int? Length { get; init; }
    public string? TimeZoneId { get; init; }
    public SPicklistType? ReferencedType { get; init; }
    public Guid? ReferencedPipeline { get; init; }
}
