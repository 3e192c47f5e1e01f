/*
 * Union step naming the other pipeline by id, with one mapping per column.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CUnionStep : CStepWithTransforms
{
    public DomainObjectId UnionPipeline { get; init; }
    public CUnionMapping[] Mappings { get; init; } = [];
}
