/*
 * Declares removing analytics entries for a sequence of column ids from a pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IColumnAnalyticsRemover
{
    void RemoveColumnAnalytics(IPipeline pipeline, IEnumerable<ColumnId> columnIds);
}
