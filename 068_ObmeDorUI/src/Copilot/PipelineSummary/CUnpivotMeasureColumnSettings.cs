namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Settings for an unpivot measure column.
/// </summary>
public record CUnpivotMeasureColumnSettings
{
    /// <summary>
    /// The identifier of the updated output name column.
    /// </summary>
    public required string ColumnId { get; init; } = string.Empty;

    /// <summary>
    /// The name of the updated output name column.
    /// </summary>
    public required CDatabaseObjectName Name { get; init; } = new();

    /// <summary>
    /// The data type of the updated output name column.
    /// </summary>
    public required CDataType DataType { get; init; }
}
