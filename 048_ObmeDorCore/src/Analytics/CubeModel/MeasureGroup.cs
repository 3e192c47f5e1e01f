/*
 * Holds one cube measure group: its source pipeline, table id, id and name, module names,
 * localized caption and description, and its list of measures.
 */
namespace ObmeDor.Core.Analytics.CubeModel;

public record MeasureGroup(
    DomainModel.Pipelines.IPipeline Pipeline,
    ObmeDor.CubeModel.CTableId TableId,
    ObmeDor.CubeModel.MeasureGroupId Id,
    ObmeDor.CubeModel.MeasureGroupName Name,
    IReadOnlyList<ObmeDor.CubeModel.ModuleName> Modules,
    ObmeDor.CubeModel.CLocalizedString Caption,
    ObmeDor.CubeModel.CLocalizedString Description,
    IReadOnlyList<ObmeDor.CubeModel.ICubeMeasure> Measures);
