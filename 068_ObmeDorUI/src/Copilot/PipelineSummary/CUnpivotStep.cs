/*
 * Describes an unpivot step with four groups of settings. Each unpivot entry ties an input column
 * to a pivot key value and a measure column. The other three cover pass-through columns, measure
 * columns and the pivot column.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CUnpivotStep : CStepWithTransforms
{
    public CUnpivotColumnSettings[] UnpivotColumnSettings { get; init; } = [];

    public CPassThroughColumnSettings[] PassThroughColumnSettings { get; init; } = [];

    public CUnpivotMeasureColumnSettings[] MeasureColumnSettings { get; init; } = [];

    /// <summary>
    /// A single object rather than an array, and left unset by default.
    /// </summary>
    public CPivotColumnSettings PivotColumnSettings { get; init; }
}

public record CUnpivotColumnSettings
{
    public string InputColumnId { get; init; } = string.Empty;
    public string PivotKeyValue { get; init; } = string.Empty;
    public string MeasureColumnId { get; init; } = string.Empty;
}
