namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable date-only source data type.
/// </summary>
public sealed record DateSourceDataType : ISourceDataType
{
}
