/*
 * Declares removing single column-backed items from a step given by Guid, without cascading. The
 * items are calculations, lookups, aggregations, unpivot pass-throughs, unpivot measures, unpivot
 * columns and history tracking columns. Primary key aggregation removal takes no column id and is
 * keyed by the step alone.
 */
using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemoveColumnWithoutCascadeUpdater
{
    void RemoveCalculation(IPipeline pipeline, Guid stepId, ColumnId columnId);
    void RemoveLookup(IPipeline pipeline, Guid stepId, ColumnId columnId);
    void RemoveAggregation(IPipeline pipeline, Guid stepId, ColumnId columnId);
    void RemoveUnpivotPassThrough(IPipeline pipeline, Guid stepId, ColumnId columnId);
    void RemoveUnpivotMeasure(IPipeline pipeline, Guid stepId, ColumnId columnId);
    void RemoveUnpivotColumn(IPipeline pipeline, Guid stepId, ColumnId columnId);
    void RemovePrimaryKeyAggregation(IPipeline pipeline, Guid stepId);
    void RemoveHistoryTrackingColumn(IPipeline pipeline, Guid stepId, ColumnId columnId);
}
