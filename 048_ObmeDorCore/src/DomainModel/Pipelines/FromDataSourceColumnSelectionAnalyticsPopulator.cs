/*
 * Recomputes analytics for selected columns of a pipeline loaded from a data source table. Each
 * requested id is looked up in the loader's source schema, and ids with no column are skipped. For
 * each found column the stored analytics entry is cleared, rebuilt from the loader's data info and
 * cube relationships, and then, when overrides were supplied, adjusted using both the pipeline's
 * own schema and the source schema.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new []{ typeof(IFromDataSourceColumnSelectionAnalyticsPopulator) })]
    internal class FromDataSourceColumnSelectionAnalyticsPopulator : IFromDataSourceColumnSelectionAnalyticsPopulator
    {
        private readonly IColumnAnalyticsOverridesPopulator _columnAnalyticsOverridesPopulator;
        private readonly IColumnAnalyticsPopulator _columnAnalyticsPopulator;

        public FromDataSourceColumnSelectionAnalyticsPopulator(
            IColumnAnalyticsOverridesPopulator columnAnalyticsOverridesPopulator,
            IColumnAnalyticsPopulator columnAnalyticsPopulator)
        {
            _columnAnalyticsOverridesPopulator = columnAnalyticsOverridesPopulator;
            _columnAnalyticsPopulator = columnAnalyticsPopulator;
        }

        public void PopulateColumnAnalytics(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            AnalyticsOverrides sourceAnalytics,
            IEnumerable<ColumnId> columnIds)
        {
            var localSchema = pipeline.Schema;
            var schema = pipeline.Loader.SourceSchema;

            foreach (var column in columnIds.Select(id => schema[id]).NotNull())
            {
                // The previous entry is cleared before the populator writes into the same
                // analytics collection.
                pipeline.Analytics[column.Id] = null;
                _columnAnalyticsPopulator.Populate(column, pipeline.Loader.DataInfo, pipeline.CubeRelationships, pipeline.Analytics);

                // A null overrides value means none apply, leaving only the computed analytics.
                if (sourceAnalytics != null)
                {
                    _columnAnalyticsOverridesPopulator.Populate(pipeline.Analytics, localSchema, schema, column, sourceAnalytics);
                }
            }
        }
    }
}
