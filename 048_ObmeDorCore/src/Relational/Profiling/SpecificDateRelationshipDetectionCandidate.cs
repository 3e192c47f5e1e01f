/*
 * Offers an explicitly chosen set of columns from one pipeline as date relationship candidates,
 * returning the given list as is without checking it against the schema or filtering by type.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
public class SpecificDateRelationshipDetectionCandidate : IDateRelationshipDetectionCandidate
{
    private IPipeline _pipeline;
    private IReadOnlyList<ColumnId> _columnIds;

    public SpecificDateRelationshipDetectionCandidate(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds)
    {
        _pipeline = pipeline;
        _columnIds = columnIds;
    }

    public IPipeline Pipeline => _pipeline;

    public IReadOnlyList<ColumnId> ColumnIds => _columnIds;
}
}
