namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Settings for a pivot column.
/// </summary>
public record CPivotColumnSettings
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
    /// The data type of the updated column.
    /// </summary>
    public required CDataType DataType { get; init; } = new();
}
