/*
 * Declares copying a column's analytics from a source column id to a destination column id within
 * one pipeline.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IMapColumnAnalyticsUpdater
{
    void CloneToColumn(IPipeline pipeline, ColumnId sourceId, ColumnId destinationId);
}
