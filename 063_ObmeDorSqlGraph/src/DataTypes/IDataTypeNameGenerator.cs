namespace ObmeDor.SqlGraph.DataTypes;

/// <summary>
/// Names a data type in a warehouse dialect, as written in casts and column definitions.
/// </summary>
public interface IDataTypeNameGenerator
{
    string GenerateDataTypeName(SqlDataType dataType);
}
