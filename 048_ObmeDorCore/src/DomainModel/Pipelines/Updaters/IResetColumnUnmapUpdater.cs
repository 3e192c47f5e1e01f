/*
 * Declares removing an unmapped column, by id, from a given step of a pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IResetColumnUnmapUpdater
{
    void RemoveUnmappedColumn(IPipeline pipeline, IStep step, ColumnId columnId);
}
