/*
 * Decides whether a dimension lookup pipeline lacks columns for the selected dimensions, and
 * rebuilds its pivot step when asked. ShouldUpdatePipeline only checks, by resolving each selected
 * dimension's database column name and looking it up in the pipeline schema.
 * ConfigureDimensionColumns merges the selected dimensions with those already in use according to
 * the model, then hands the merged list to the step updater. Both methods read the selected
 * dimensions from the provider passed in on each call.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline
{
    /// <summary>
    /// Not registered by attribute in this file; it is built from its constructor dependencies.
    /// </summary>
    public class DynamicsNavDimensionLookupPipelineUpdater
    {
        private readonly IReadOnlyModel _model;
        private readonly IDynamicsNavDimensionColumnNameResolver _dimensionColumnNameResolver;
        private readonly IDynamicsNavDimensionLookupPipelineStepUpdater _dimensionLookupPipelineStepUpdater;
        private readonly IDynamicsNavDimensions _dimensionsProvider;
        private readonly IDynamicsNavFinancialDimensionPipelineResolver _dimensionPipelineResolver;

        public DynamicsNavDimensionLookupPipelineUpdater(
            IReadOnlyModel model,
            IDynamicsNavDimensionColumnNameResolver dimensionColumnNameResolver,
            IDynamicsNavDimensionLookupPipelineStepUpdater dimensionLookupPipelineStepUpdater,
            IDynamicsNavDimensions dimensionsProvider,
            IDynamicsNavFinancialDimensionPipelineResolver dimensionPipelineResolver)
        {
            _model = model;
            _dimensionColumnNameResolver = dimensionColumnNameResolver;
            _dimensionLookupPipelineStepUpdater = dimensionLookupPipelineStepUpdater;
            _dimensionsProvider = dimensionsProvider;
            _dimensionPipelineResolver = dimensionPipelineResolver;
        }

        /// <summary>
        /// True when at least one selected dimension has no matching schema column; an empty
        /// selection gives false.
        /// </summary>
        public async Task<bool> ShouldUpdatePipeline(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IDynamicsNavAppliedDimensionsProvider selectedDimensions,
            CancellationToken cancellationToken)
        {
            var selected = await selectedDimensions.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            return selected.Any(d => !DimensionColumnExists(pipeline, d));
        }

        public async Task ConfigureDimensionColumns(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IDynamicsNavAppliedDimensionsProvider selectedDimensionsProvider,
            CancellationToken cancellationToken)
        {
            // A new existing-dimensions provider is built on each call from the current model,
            // dimension list and pipeline resolver.
            var existingDimensionsProvider = new DynamicsNavExistingDimensionsProvider(_model, _dimensionsProvider, _dimensionPipelineResolver);
            var selectedDimensions = await selectedDimensionsProvider.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            var existingDimensions = await existingDimensionsProvider.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false);

            // Selected dimensions come first, then existing ones, with duplicates by code removed;
            // for example, selected {A, B} and existing {B, C} give {A, B, C}. Dimensions already
            // in use are kept even when no longer selected, so their columns stay in the pivot.
            var allDimensions = selectedDimensions.Concat(existingDimensions).DistinctBy(d => d.Code).ToArray();

            await _dimensionLookupPipelineStepUpdater.UpdatePivotStep(pipeline, allDimensions, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A dimension counts as present when the schema has a column with its resolved database
        /// name.
        /// </summary>
        private bool DimensionColumnExists(IPipeline pipeline, IDynamicsNavDimension dimension)
        {
            var columnName = _dimensionColumnNameResolver.GetDatabaseName(dimension);
            return pipeline.Schema.GetColumnByName(columnName) != null;
        }
    }
}
