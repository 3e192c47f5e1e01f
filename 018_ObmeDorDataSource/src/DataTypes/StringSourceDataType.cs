namespace ObmeDor.DataSource.DataTypes;

/// <summary>
/// Immutable string source data type with an optional explicit length.
/// </summary>
/// <param name="Length">The character length. Use <see cref="Max"/> for unlimited length.</param>
public sealed record StringSourceDataType(int Length = 450) : ISourceDataType
{
    /// <summary>
    /// Represents unlimited string length.
    /// </summary>
    public static readonly StringSourceDataType Max = new(int.MaxValue);

    /// <summary>
    /// Represents the default string length.
    /// </summary>
    public static readonly StringSourceDataType Default = new(450);
}
