namespace ObmeDor.SqlGraph.DataTypes;

/// <summary>
/// Binary type of a given length in bytes; it can't be turned into text.
/// </summary>
public record SqlBinaryDataType(int Length) : SqlDataType
{
    public static SqlBinaryDataType Max { get; } = new SqlBinaryDataType(int.MaxValue);
}
