namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// A column of a step or schema: its id with either its update options or its name and data type.
/// </summary>
public record CColumn
{
    public string ColumnId { get; init; } = string.Empty;
    public CColumnUpdateOptions Options { get; init; }
    public CDatabaseObjectName Name { get; init; }
    public CDataType DataType { get; init; }
}

/// <summary>
/// The name and data type a step gives a column; null members leave the column as it is.
/// </summary>
public record CColumnUpdateOptions
{
    public CDatabaseObjectName Name { get; init; }
    public CDataType DataType { get; init; }
}
