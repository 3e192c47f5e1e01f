namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Settings for a column that is passed through and updated with transforms.
/// </summary>
public record CPassThroughColumnSettings
{
    /// <summary>
    /// The identifier of the updated column.
    /// </summary>
    public required string ColumnId { get; init; } = string.Empty;

    /// <summary>
    /// The transform options of the updated column.
    /// </summary>
    public required CColumnUpdateOptions Options { get; init; } = new();
}
