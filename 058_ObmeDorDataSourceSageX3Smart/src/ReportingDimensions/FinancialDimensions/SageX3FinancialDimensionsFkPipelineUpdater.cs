/*
 * Adapts an IPipeline to the financial-dimension foreign-key updater, which works on updater
 * candidates. Each method wraps the pipeline in a new DataSourcePipelineUpdaterCandidate and
 * awaits the inner updater with ConfigureAwait(false), keeping no state of its own between calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public class SageX3FinancialDimensionsFkPipelineUpdater
    {
        private readonly SageX3FinancialDimensionsFkNewSelectedColumnsUpdater _innerUpdater;

        public SageX3FinancialDimensionsFkPipelineUpdater(SageX3FinancialDimensionsFkNewSelectedColumnsUpdater innerUpdater)
        {
            _innerUpdater = innerUpdater;
        }

        /// <summary>
        /// Returns the inner updater's decision for this pipeline unchanged.
        /// </summary>
        public async Task<bool> ShouldUpdatePipeline(IPipeline pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
            => await _innerUpdater.ShouldUpdatePipeline(new DataSourcePipelineUpdaterCandidate(pipeline), dataSource, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// The caller's applied-dimensions provider and cancellation token pass straight through to
        /// the inner updater.
        /// </summary>
        public async Task LinkToDimensions(IPipeline pipeline, IConfiguredDataSource dataSource, ISageX3AppliedDimensionsProvider selectedDimensions, CancellationToken cancellationToken)
            => await _innerUpdater.LinkToDimensions(new DataSourcePipelineUpdaterCandidate(pipeline), dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
    }
}
