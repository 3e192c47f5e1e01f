/*
 * Copies analytics for selected columns from the source pipeline that feeds this pipeline's
 * loader. Each id gets a clone of the source's entry, or null when the source has no analytics for
 * that id.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new []{ typeof(IFromPipelineColumnSelectionAnalyticsPopulator) })]
    internal class FromPipelineColumnSelectionAnalyticsPopulator : IFromPipelineColumnSelectionAnalyticsPopulator
    {
        public void PopulateColumnAnalytics(IPipeline<IFromPipelineLoader> pipeline, IEnumerable<ColumnId> columnIds)
        {
            // The source pipeline is resolved once, before the loop, and reused for every id.
            var sourcePipeline = pipeline.Loader.SourcePipeline.Resolve();

            foreach (var columnId in columnIds)
            {
                pipeline.Analytics[columnId] = sourcePipeline.Analytics.ColumnAnalytics.TryGetValue(columnId, out var analytics)
                    ? analytics.Clone()
                    : null;
            }
        }
    }
}
