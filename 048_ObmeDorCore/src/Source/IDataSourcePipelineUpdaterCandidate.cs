/*
 * Pairs a pipeline with columns. IncludesColumn checks one column id, and CloneAndAdd returns a
 * candidate for a list of further column ids.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Source;

public interface IDataSourcePipelineUpdaterCandidate
{
    IPipeline Pipeline { get; }
    bool IncludesColumn(ColumnId columnId);
    IDataSourcePipelineUpdaterCandidate CloneAndAdd(IReadOnlyList<ColumnId> columnIds);
}
