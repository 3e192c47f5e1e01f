/*
 * Links a pipeline to the chart of accounts by wrapping it in a DataSourcePipelineUpdaterCandidate
 * and handing it to the new-selected-columns updater, which does all of the work.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.ChartOfAccounts
{
    public class DynamicsAx6And7ChartOfAccountsFkPipelineUpdater
    {
        private readonly DynamicsAx6And7ChartOfAccountsFkNewSelectedColumnsUpdater _innerUpdater;

        public DynamicsAx6And7ChartOfAccountsFkPipelineUpdater(
            DynamicsAx6And7ChartOfAccountsFkNewSelectedColumnsUpdater innerUpdater)
        {
            _innerUpdater = innerUpdater;
        }

        public async Task LinkToChartOfAccounts(IPipeline pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // A new wrapper is built on each call, and the inner task is awaited with
            // ConfigureAwait(false), so the inner updater's exceptions reach the caller unchanged.
            await _innerUpdater.LinkToChartOfAccounts(
                new DataSourcePipelineUpdaterCandidate(pipeline),
                dataSource,
                cancellationToken).ConfigureAwait(false);
        }
    }
}
