namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable binary source data type with an explicit byte length.
/// </summary>
/// <param name="Length">The number of bytes. Use <see cref="Max"/> for unlimited length.</param>
public sealed record BinarySourceDataType(int Length) : ISourceDataType
{
    /// <summary>
    /// Represents unlimited binary length.
    /// </summary>
    public static readonly BinarySourceDataType Max = new(int.MaxValue);
}
