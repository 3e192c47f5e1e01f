namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable GUID source data type.
/// </summary>
public sealed record GuidSourceDataType : ISourceDataType
{
}
