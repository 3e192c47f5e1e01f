/*
 * Coordinates analytics for a pipeline loaded from a data source table. It first runs the
 * automatic dimension and measure group passes synchronously, then fetches overrides
 * asynchronously and applies them. The dimension pass runs first because the measure group
 * decision reads DimensionEnabled. Overrides come last so their values replace automatic ones.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
    class PipelineAnalyticsPopulator : IPipelineAnalyticsPopulator
    {
        private readonly IMeasureGroupAnalyticsPopulator               measureGroupAnalyticsPopulator;
        private readonly IAnalyticsOverridesPopulator                  analyticsOverridesPopulator;
        private readonly IDimensionAnalyticsPopulator                  dimensionAnalyticsPopulator;
        private readonly IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider;

        public PipelineAnalyticsPopulator(IMeasureGroupAnalyticsPopulator measureGroupAnalyticsPopulator, 
                                        IAnalyticsOverridesPopulator analyticsOverridesPopulator, 
                                        IDimensionAnalyticsPopulator dimensionAnalyticsPopulator,
                                        IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider)
        {
            this.measureGroupAnalyticsPopulator = measureGroupAnalyticsPopulator;
            this.analyticsOverridesPopulator    = analyticsOverridesPopulator;
            this.dimensionAnalyticsPopulator    = dimensionAnalyticsPopulator;
            this.sourceAnalyticsProvider        = sourceAnalyticsProvider;
        }

        /// <summary>
        /// Not async itself, so an exception from the automatic pass is thrown directly to the
        /// caller, not captured in the returned task.
        /// </summary>
        public Task Populate(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken)
        {
            var pipelineSchema = pipeline.Schema;
            PopulateAutomatically(pipeline, pipelineSchema);
            return PopulateFromSource(pipeline, pipelineSchema, cancellationToken);
        }

        private void PopulateAutomatically(IPipeline<IFromDataSourceTableLoader> pipeline, IPipelineTableSchema pipelineSchema)
        {
            // Must precede the measure group pass, which reads the DimensionEnabled set here.
            dimensionAnalyticsPopulator.Populate(pipeline, pipelineSchema);
            measureGroupAnalyticsPopulator.Populate(pipeline, pipelineSchema);
        }

        private async Task PopulateFromSource(IPipeline<IFromDataSourceTableLoader> pipeline, IPipelineTableSchema pipelineSchema, CancellationToken cancellationToken)
        {
            // The token is passed only to the overrides provider. ConfigureAwait(false) lets the
            // continuation run without the captured context.
            var analyticsOverrides = await sourceAnalyticsProvider.GetAnalyticsOverrides(pipeline.Loader, cancellationToken).ConfigureAwait(false);
            // With no overrides, the automatic results stand unchanged.
            if (analyticsOverrides != null)
            {
                analyticsOverridesPopulator.Populate(pipeline.Analytics, pipelineSchema, pipeline.Loader.SourceSchema, analyticsOverrides);
            }
        }
    }
}
