using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.Source;

/// <summary>
/// Represents the schema of one source column.
/// </summary>
public interface ISourceColumn
{
    /// <summary>
    /// Returns the column name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Returns the column caption, or <c>null</c> if none.
    /// </summary>
    string? Caption { get; }

    /// <summary>
    /// Returns a value indicating whether the source column is part of a key.
    /// </summary>
    bool IsKey { get; }

    /// <summary>
    /// Returns a value indicating whether a value is always required for this column
    /// when adding new rows.
    /// </summary>
    bool IsRequired { get; }

    /// <summary>
    /// Returns the source data type.
    /// </summary>
    ISourceDataType DataType { get; }

    /// <summary>
    /// Returns the column description or <c>null</c> if none.
    /// </summary>
    string? Description { get; }
}
