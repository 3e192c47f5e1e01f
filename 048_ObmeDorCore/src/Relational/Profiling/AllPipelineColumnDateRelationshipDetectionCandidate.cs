/*
 * Offers every column of a pipeline's current schema as a date relationship candidate, without
 * filtering by type.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
public class AllPipelineColumnDateRelationshipDetectionCandidate : IDateRelationshipDetectionCandidate
{
    private IPipeline _pipeline;

    public AllPipelineColumnDateRelationshipDetectionCandidate(IPipeline pipeline)
    {
        _pipeline = pipeline;
    }

    public IPipeline Pipeline => _pipeline;

    /// <summary>
    /// A new list is built from the current schema on each read.
    /// </summary>
    public IReadOnlyList<ColumnId> ColumnIds => _pipeline.Schema.Columns.Select(c => c.Id).ToList();
}
}
