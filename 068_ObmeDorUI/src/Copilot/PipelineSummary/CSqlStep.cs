/*
 * Describes a SQL step in the pipeline summary: statement text, expression status, validation
 * message, column mappings and the resulting output columns.
 */
using ObmeDor.CubeModel;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CSqlStep : CStepWithTransforms
{
    [SerializeDefaultValue]
    public SSqlExpressionStatus ExpressionStatus { get; init; }

    /// <summary>
    /// Has no initializer, so it stays null when not set, unlike the string and array members here.
    /// </summary>
    public string ValidationMessage { get; init; }

    public CColumnMapping[] ColumnMappings { get; init; } = [];

    public CColumn[] OutputSchema { get; init; } = [];

    public string SqlStatement { get; init; } = string.Empty;
}
