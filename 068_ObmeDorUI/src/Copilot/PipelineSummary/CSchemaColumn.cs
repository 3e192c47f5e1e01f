/*
 * Record describing one schema column and its data type.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CSchemaColumn
{
    public string Name { get; init; } = string.Empty;
    public string Caption { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
    public bool IsSystemColumn { get; init; }
    /// <summary>
    /// Each instance gets its own new CDataType rather than null.
    /// </summary>
    public CDataType DataType { get; init; } = new();
}
