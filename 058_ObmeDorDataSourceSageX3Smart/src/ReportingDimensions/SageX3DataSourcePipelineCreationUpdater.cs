/*
 * Configures a table-loader pipeline for a configured data source by forwarding every argument to
 * the injected financial-dimensions pipeline updater. The delegation is the same as in
 * SageX3DataSourceOnSolutionDeploymentUpdater, so both entry points produce the same pipeline
 * changes for the same inputs.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions
{
    public class SageX3DataSourcePipelineCreationUpdater
    {
        private readonly SageX3FinancialDimensionsPipelineUpdater _financialDimensionsPipelineUpdater;

        public SageX3DataSourcePipelineCreationUpdater(SageX3FinancialDimensionsPipelineUpdater financialDimensionsPipelineUpdater)
        {
            _financialDimensionsPipelineUpdater = financialDimensionsPipelineUpdater;
        }

        public async Task ConfigurePipeline(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource,
            ISageX3AppliedDimensionsProvider selectedDimensions, CancellationToken cancellationToken)
        {
            // The provider is passed on without a null check. ConfigureAwait(false) keeps the
            // continuation off the caller's synchronization context.
            await _financialDimensionsPipelineUpdater.ConfigurePipeline(pipeline, dataSource, selectedDimensions, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
