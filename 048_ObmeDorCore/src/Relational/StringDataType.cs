namespace ObmeDor.Core.Relational;

using Pelvazo.Text;
using ObmeDor.Core.Persistence;

/// <summary>
/// The string DataType.
/// </summary>
/// <param name="Length">The Length.</param>
public record StringDataType(int Length)
    : DataType
{
    /// <summary>
    /// The max StringDataType.
    /// </summary>
    public static readonly StringDataType Max = new StringDataType(int.MaxValue);

    /// <summary>
    /// The default StringDataType.
    /// </summary>
    public static readonly StringDataType Default = new StringDataType(450);

    /// <summary>
    /// The default StringDataType for Guid.
    /// </summary>
    public static readonly StringDataType Guid = new StringDataType(36);

    /// <inheritdoc/>
    public override string FriendlyName
    {
        // The text comes from the shared friendly-name format, filled with the type name and this
        // Length, so Max shows int.MaxValue as its length.
        get { return DataTypeNames.FriendlyNameWithConfiguration.FormatWith(DataTypeNames.String, this.Length); }
    }
}
