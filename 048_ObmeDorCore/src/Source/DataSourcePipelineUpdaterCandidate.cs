// Written from its callers (048's SwitchingDataSourceModelUpdater, the AX and Sage X3 connectors' pipeline
// updaters; w23, a new file in 048): a pipeline handed to a connector's updaters with the columns they may act on.
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Source;

public class DataSourcePipelineUpdaterCandidate : IDataSourcePipelineUpdaterCandidate
{
    // Null: every column of the pipeline counts (a pipeline just created).
    private readonly IReadOnlyList<ColumnId>? _columnIds;

    /// <summary>
    /// A new pipeline: all its columns are new.
    /// </summary>
    public DataSourcePipelineUpdaterCandidate(IPipeline pipeline)
    {
        Pipeline = pipeline;
    }

    /// <summary>
    /// A pipeline whose given columns were just selected.
    /// </summary>
    public DataSourcePipelineUpdaterCandidate(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds)
    {
        Pipeline = pipeline;
        _columnIds = columnIds;
    }

    public IPipeline Pipeline { get; }

    public bool IncludesColumn(ColumnId columnId) => _columnIds == null || _columnIds.Contains(columnId);

    public IDataSourcePipelineUpdaterCandidate CloneAndAdd(IReadOnlyList<ColumnId> columnIds) =>
        _columnIds == null ? new DataSourcePipelineUpdaterCandidate(Pipeline) : new DataSourcePipelineUpdaterCandidate(Pipeline, _columnIds.Concat(columnIds).ToList());
}
