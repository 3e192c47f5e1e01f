/*
 * Populates analytics for selected columns of a pipeline whose loader reads a data source table,
 * taking the source's analytics overrides as extra input. It runs synchronously, unlike the
 * general column selection populator.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFromDataSourceColumnSelectionAnalyticsPopulator
{
    void PopulateColumnAnalytics(IPipeline<IFromDataSourceTableLoader> pipeline, AnalyticsOverrides sourceAnalytics, IEnumerable<ColumnId> columnIds);
}
