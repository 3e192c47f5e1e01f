/*
 * Sends a byte array of assemblies to the remote IGatewayUpdater through the WAMP exception
 * handler, with no retries and no cancellation. A lost gateway connection is swallowed, so the
 * update is skipped without error. Every other failure reaches the caller.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using System.Threading;
    using System.Threading.Tasks;
    using ObmeDor.Core.DomainModel.Processing;
    using Pelvazo.DataGateway.Api;

    public class GatewayUpdater : IGatewayUpdater
    {
        private readonly DataGatewayWampExceptionHandler dataGatewayWampExceptionHandler;

        public GatewayUpdater(DataGatewayWampExceptionHandler dataGatewayWampExceptionHandler)
        {
            this.dataGatewayWampExceptionHandler = dataGatewayWampExceptionHandler;
        }

        public async Task ScheduleUpdate(byte[] assemblies)
        {
            try
            {
                // The lambda ignores the handler's token, and CancellationToken.None is passed, so
                // the call cannot be cancelled from here.
                await dataGatewayWampExceptionHandler.Run<IGatewayUpdater>((p, ct) => p.ScheduleUpdate(assemblies), CancellationToken.None).ConfigureAwait(false);
            }
            catch (DataGatewayConnectionLostException)
            {
            }
        }
    }
}
