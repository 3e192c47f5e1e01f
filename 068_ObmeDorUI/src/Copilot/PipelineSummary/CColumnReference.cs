/*
 * Holds a column id and name, both empty strings unless set.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CColumnReference
{
    public string ColumnId { get; init; } = string.Empty;
    public string ColumnName { get; init; } = string.Empty;
}
