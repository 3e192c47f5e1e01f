namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable float source data type.
/// </summary>
public sealed record FloatSourceDataType : ISourceDataType
{
}
