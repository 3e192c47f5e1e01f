using System;
using ObmeDor.UI.Copilot.PipelineSummary;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

/// <summary>
/// One pipeline as the modeller copilot's GetPipelines tool answers it: only the parts the call's flags asked for are
/// set, the rest stay null. Unlike the editable <see cref="ObmeDor.UI.Copilot.PipelineSummary.CPipeline"/> (steps as
/// definitions), it lists the stored steps with their transforms, the pipelines it uses and is used by, and the output
/// columns.
/// </summary>
public record CPipeline(Guid Id, Guid ResourceId, string Name, string? Description, CStep[]? Steps,
    CRelationships? Relationships, PipelineReferences? Dependencies, CPipelineAnalytics? Analytics,
    CColumnWithAnalytics[]? OutputColumns, CWarehouseSettings? WarehouseSettings);
