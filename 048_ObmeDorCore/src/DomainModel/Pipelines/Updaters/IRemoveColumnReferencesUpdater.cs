/*
 * Declares removing references to one removed column id from a pipeline.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemoveColumnReferencesUpdater
{
    void RemoveReferencesToColumn(IPipeline pipeline, ColumnId removedColumnId);
}
