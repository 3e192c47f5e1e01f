namespace ObmeDor.UI.Resources.SerializationModels;

using System.Diagnostics.CodeAnalysis;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

/// <summary>
/// Represents a reference to a column in a table.
/// </summary>
/// <param name="Id">The ID of the column.</param>
/// <param name="Name">The display name of the column.</param>
public record ColumnReference
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnReference" /> record.
    /// </summary>
    public ColumnReference()
    {
        // Id is required, so callers supply it in an object initializer. Name is the only member
        // that needs a starting value here.
        Name = new DisplayName(string.Empty);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnReference" /> record.
    /// </summary>
    /// <param name="original">The original to copy the contents from.</param>
    [SetsRequiredMembers]
    protected ColumnReference(ColumnReference original)
    {
        // with-expressions run through this constructor. Any property left out here comes back as
        // its default in copies, and Id must be assigned for SetsRequiredMembers to be true.
        Id = original.Id;
        Name = original.Name;
    }

    /// <summary>
    /// Gets the ID of the column.
    /// </summary>
    public required ColumnId Id { get; init; }

    /// <summary>
    /// Gets the display name of the column.
    /// </summary>
    public DisplayName Name { get; init; }
}
