/*
 * Exposes a measure group's identity, source pipeline and table, localized caption and
 * description, and read-only lists of its measures and modules.
 */
using System.Collections.Generic;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface IMeasureGroup
{
    MeasureGroupId Id { get; }
    MeasureGroupName Name { get; }
    IPipeline Pipeline { get; }
    CTableId TableId { get; }
    ICLocalizedString Caption { get; }
    ICLocalizedString Description { get; }
    IReadOnlyList<ICubeMeasure> Measures { get; }
    IReadOnlyList<ModuleName> Modules { get; }
}
