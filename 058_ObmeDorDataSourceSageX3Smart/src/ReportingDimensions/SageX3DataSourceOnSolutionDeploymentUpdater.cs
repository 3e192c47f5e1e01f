/*
 * Configures a table-loader pipeline for a configured data source by handing the pipeline, the
 * data source, the selected dimensions and the cancellation token straight to the injected
 * financial-dimensions pipeline updater. The class holds no state of its own beyond that updater.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions
{
    public class SageX3DataSourceOnSolutionDeploymentUpdater
    {
        private readonly SageX3FinancialDimensionsPipelineUpdater _financialDimensionsPipelineUpdater;

        public SageX3DataSourceOnSolutionDeploymentUpdater(SageX3FinancialDimensionsPipelineUpdater financialDimensionsPipelineUpdater)
        {
            _financialDimensionsPipelineUpdater = financialDimensionsPipelineUpdater;
        }

        public async Task ConfigurePipeline(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource,
            ISageX3AppliedDimensionsProvider selectedDimensions, CancellationToken cancellationToken)
        {
            // The null-forgiving operator only silences the compiler's nullable warning, so a null
            // provider still reaches the updater as null. ConfigureAwait(false) lets the
            // continuation run without going back to the caller's synchronization context.
            await _financialDimensionsPipelineUpdater.ConfigurePipeline(pipeline, dataSource, selectedDimensions!, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
