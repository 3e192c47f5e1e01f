/*
 * Turns a local column reference into a flat id and name pair for use in TypeScript.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class ColumnReferenceViewModel
{
    public ColumnReferenceViewModel(ILocalColumnReference localColumnReference)
    {
        // ColumnId is null when the reference carries no column id.
        ColumnId = ((IColumnReference)localColumnReference).ColumnId?.Value;
        Name = (string)((IColumnReference)localColumnReference).Name;
    }

    public string? ColumnId { get; }

    public string Name { get; }
}
