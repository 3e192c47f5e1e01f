/*
 * Describes an unpivot step tagged "unpivot" for the CStepDefinition base: input column settings,
 * pass-through columns, measure columns and a single pivot column.
 */
using ObmeDor.CubeModel;
namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

public record CUnpivotStep(
    System.Collections.Generic.List<CUnpivotColumnSettings> UnpivotColumnSettings,
    System.Collections.Generic.List<CPassThroughColumnSettings> PassThroughColumnSettings,
    System.Collections.Generic.List<CColumn> MeasureColumnSettings,
    CColumn PivotColumnSettings) : CStepDefinition("unpivot");

/// <summary>
/// Pairs one input column id with a pivot key value and a measure column id.
/// </summary>
public record CUnpivotColumnSettings(
    string InputColumnId,
    string PivotKeyValue,
    string MeasureColumnId);

public record CPassThroughColumnSettings(
    string ColumnId,
    CColumnUpdateOptions Options);
