namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// The data type of a source column or filter operand. The set of kinds is closed; callers
/// dispatch with SourceDataTypeExtensions.Match.
/// </summary>
public interface ISourceDataType
{
}
