namespace ObmeDor.SqlGraph.DataTypes;

/// <summary>
/// String type of a given length in characters; it widens to nothing else.
/// </summary>
public record SqlStringDataType(int Length) : SqlDataType
{
    public static SqlStringDataType Max { get; } = new SqlStringDataType(int.MaxValue);

    /// <summary>
    /// 450 characters, the length string columns had before lengths could be chosen.
    /// </summary>
    public static SqlStringDataType Default { get; } = new SqlStringDataType(450);

    /// <summary>
    /// The length of a Guid in its "D" format.
    /// </summary>
    public static SqlStringDataType Guid { get; } = new SqlStringDataType(36);

    /// <summary>
    /// The length of an MD5 hash written as hexadecimal digits.
    /// </summary>
    public static SqlStringDataType Md5Hash { get; } = new SqlStringDataType(32);
}
