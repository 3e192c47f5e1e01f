using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
// ReSharper disable ConvertToLambdaExpression

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions
{
    /// <summary>
    /// Handles reporting dimensions for a given configured data source.
    /// </summary>
    public class DynamicsNavDataSourceOnSolutionDeploymentUpdater
    {
        private readonly FinancialDimensions.DynamicsNavFinancialDimensionsPipelineUpdater financialDimensionsPipelineUpdater;
        private readonly CompanyColumn.DynamicsNavMissingCompanyColumnUpdater missingCompanyColumnUpdater;

        /// <summary>
        /// Constructs a new instance of the <see cref="DynamicsNavDataSourceOnSolutionDeploymentUpdater" /> class.
        /// </summary>
        /// <param name="financialDimensionsPipelineUpdater"></param>the financial dimensions pipeline updaters
        /// <param name="missingCompanyColumnUpdater"></param>the updater that handles missing columns
        public DynamicsNavDataSourceOnSolutionDeploymentUpdater(FinancialDimensions.DynamicsNavFinancialDimensionsPipelineUpdater financialDimensionsPipelineUpdater, CompanyColumn.DynamicsNavMissingCompanyColumnUpdater missingCompanyColumnUpdater)
        {
            this.financialDimensionsPipelineUpdater = financialDimensionsPipelineUpdater;
            this.missingCompanyColumnUpdater = missingCompanyColumnUpdater;
        }

        /// <summary>
        /// Adds the missing company column to the source pipeline.
        /// </summary>
        /// <param name="pipeline">The pipeline.</param>
        public void UpdateForSolutionDeployment(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            // Only the company column is handled here; financial dimensions are applied only on
            // the legacy path below.
            missingCompanyColumnUpdater.Update(pipeline);
        }

        /// <summary>
        /// Handles deploying the primary source pipeline; this is for legacy purposes however and will be removed in time.
        /// </summary>
        /// <param name="pipeline">The pipeline.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="selectedDimensions">The selected dimensions from the user.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public async Task UpdateForLegacySolutionDeployment(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, IDynamicsNavAppliedDimensionsProvider selectedDimensions, CancellationToken cancellationToken)
        {
            // The company column is added before the financial dimensions are applied, so the
            // dimension updater sees a pipeline that already has it.
            missingCompanyColumnUpdater.Update(pipeline);
            // Awaited last; if cancellation or failure stops it, the company column added above
            // stays on the pipeline.
            await financialDimensionsPipelineUpdater.Update(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
        }
    }
}
