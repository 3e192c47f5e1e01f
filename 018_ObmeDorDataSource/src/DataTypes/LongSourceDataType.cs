namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable long source data type.
/// </summary>
public sealed record LongSourceDataType : ISourceDataType
{
}
