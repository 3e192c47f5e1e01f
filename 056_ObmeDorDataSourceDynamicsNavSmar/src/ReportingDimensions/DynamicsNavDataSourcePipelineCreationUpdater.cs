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
    public class DynamicsNavDataSourcePipelineCreationUpdater
    {
        private readonly FinancialDimensions.DynamicsNavFinancialDimensionsPipelineUpdater financialDimensionsPipelineUpdater;

        /// <summary>
        /// Constructs a new instance of the <see cref="DynamicsNavDataSourcePipelineCreationUpdater" /> class.
        /// </summary>
        /// <param name="financialDimensionsPipelineUpdater"></param>the financial dimensions pipeline updaters
        public DynamicsNavDataSourcePipelineCreationUpdater(FinancialDimensions.DynamicsNavFinancialDimensionsPipelineUpdater financialDimensionsPipelineUpdater)
        {
            // The same updater type is used by the deployment updater, so both paths apply
            // dimensions the same way.
            this.financialDimensionsPipelineUpdater = financialDimensionsPipelineUpdater;
        }

        /// <summary>
        /// Applies the selected financial dimensions to a newly created source pipeline.
        /// </summary>
        /// <param name="pipeline">The pipelines.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="selectedDimensions">The selected dimensions from the user.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public async Task ConfigurePipeline(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, IDynamicsNavAppliedDimensionsProvider selectedDimensions, CancellationToken cancellationToken)
        {
            // The whole job is delegated; this class adds no company column, unlike the deployment
            // updater.
            await financialDimensionsPipelineUpdater.Update(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
        }
    }
}
