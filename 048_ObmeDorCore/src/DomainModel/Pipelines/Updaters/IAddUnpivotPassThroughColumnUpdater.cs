/*
 * Declares a single Update that adds a pass-through column, by id, to an unpivot step within a
 * pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddUnpivotPassThroughColumnUpdater
{
    void Update(IPipeline pipeline, IUnpivotStep unpivotStep, ColumnId columnId);
}
