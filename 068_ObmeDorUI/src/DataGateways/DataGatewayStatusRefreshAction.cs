/*
 * Runs one gateway status refresh as a background action and then releases that gateway's entry in
 * the refresh tracker, so a later refresh can claim it again.
 */
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Threading;

namespace ObmeDor.UI.DataGateways
{
    public class DataGatewayStatusRefreshAction : IBackgroundAction<DataGatewayStatusRefresherConfig>
    {
        private IDataGatewayStatusRefresher _dataGatewayStatusRefresher;
        private DataGatewayRefreshStatusTracker _dataGatewayRefreshStatusTracker;
        private ILogger _logger;

        public DataGatewayStatusRefreshAction(IDataGatewayStatusRefresher dataGatewayStatusRefresher,
            DataGatewayRefreshStatusTracker dataGatewayRefreshStatusTracker,
            ILogger logger)
        {
            _dataGatewayStatusRefresher = dataGatewayStatusRefresher;
            _dataGatewayRefreshStatusTracker = dataGatewayRefreshStatusTracker;
            _logger = logger;
        }

        public async Task Run(DataGatewayStatusRefresherConfig config)
        {
            try
            {
                // No cancellation token is passed, so only the refresher's own time limits stop
                // this call.
                await _dataGatewayStatusRefresher.RefreshGatewayStatus(config.DataGateway, config.OrganizationId, default).ConfigureAwait(false);
            }
            finally
            {
                // Placed in finally so the tracker entry is cleared even when the refresh throws;
                // otherwise TrySetRefreshing would keep returning false for this gateway.
                _logger.Debug("Completed refreshing data gateway: '{GatewayName}'", config.DataGateway.Name);
                _dataGatewayRefreshStatusTracker.ClearRefresh(config.DataGateway.Id);
            }
        }
    }
}
