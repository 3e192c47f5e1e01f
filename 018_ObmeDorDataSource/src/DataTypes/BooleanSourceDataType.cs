namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable boolean source data type.
/// </summary>
public sealed record BooleanSourceDataType : ISourceDataType
{
}
