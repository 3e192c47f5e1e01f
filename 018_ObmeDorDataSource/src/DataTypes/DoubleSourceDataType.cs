namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable double source data type.
/// </summary>
public sealed record DoubleSourceDataType : ISourceDataType
{
}
