namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable decimal source data type.
/// </summary>
public sealed record DecimalSourceDataType : ISourceDataType
{
}
