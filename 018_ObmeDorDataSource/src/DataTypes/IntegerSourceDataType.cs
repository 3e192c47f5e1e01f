namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable integer source data type.
/// </summary>
public sealed record IntegerSourceDataType : ISourceDataType
{
}
