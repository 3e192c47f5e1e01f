/*
 * Forwards a financial-dimensions pipeline update, with the same arguments, to the injected
 * foreign-key updater. It adds no logic of its own, so the effects of the update are those of
 * DynamicsNavFinancialDimensionsFkPipelineUpdater.Update.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsNavFinancialDimensionsPipelineUpdater
    {
        public DynamicsNavFinancialDimensionsPipelineUpdater(DynamicsNavFinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater)
        {
            _financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
        }

        private readonly DynamicsNavFinancialDimensionsFkPipelineUpdater _financialDimensionsFkPipelineUpdater;

        public async Task Update(IPipeline pipeline, IConfiguredDataSource dataSource, IDynamicsNavAppliedDimensionsProvider selectedDimensions,
            CancellationToken cancellationToken)
        {
            // The cancellation token is passed through unchecked, and ConfigureAwait(false) avoids
            // resuming on a captured synchronization context.
            await _financialDimensionsFkPipelineUpdater.Update(pipeline, dataSource, selectedDimensions, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
