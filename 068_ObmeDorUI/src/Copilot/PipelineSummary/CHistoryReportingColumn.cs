namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Settings for a column.
/// </summary>
public record CHistoryReportingColumn
{
    /// <summary>
    /// The identifier of the updated column.
    /// </summary>
    public required string ColumnId { get; init; } = string.Empty;

    /// <summary>
    /// The name of the updated column.
    /// </summary>
    public required CDatabaseObjectName Name { get; init; } = new();

    /// <summary>
    /// The type of the data. If you want to send this update but no changes then please pass the current value.
    /// </summary>
    public required CDataType DataType { get; init; } = new();
}
