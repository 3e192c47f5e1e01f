namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable date-time source data type with optional timezone.
/// </summary>
/// <param name="TimeZoneId">The timezone identifier. <see langword="null"/> means the type is not explicitly timezone-aware.</param>
public sealed record DateTimeSourceDataType(string? TimeZoneId = null) : ISourceDataType
{
}
