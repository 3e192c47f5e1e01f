/*
 * Declares how aggregations on an aggregate step are added, singly or as a read-only list, and how
 * one is given a ColumnAggregationType. Primary-key and row-count aggregations have their own
 * setters, each taking its own settings type. None of the methods takes a pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAggregationUpdater
{
    void AddAggregation(IAggregateStep step, AggregationColumnSettings aggregation);
    void AddAggregations(IAggregateStep step, IReadOnlyList<AggregationColumnSettings> aggregations);
    void SetAggregation(IAggregateStep step, AggregationColumnSettings settings, ColumnAggregationType aggregationType);
    void SetPrimaryKeyAggregation(IAggregateStep step, PrimaryKeyAggregationColumnSettings aggregation);
    void SetRowCountAggregation(IAggregateStep step, RowCountAggregationColumnSettings aggregation);
}
