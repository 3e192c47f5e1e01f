/*
 * Adds an array of column mappings, empty by default, to CStepWithTransforms.
 */
using ObmeDor.SerializationModel;
using System;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CMappingStep : CStepWithTransforms
{
    public CColumnMapping[] ColumnMappings { get; init; } = Array.Empty<CColumnMapping>();
}
