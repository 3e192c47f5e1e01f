/*
 * Starts status refreshes for data gateways. One path queues a background refresh for every
 * gateway in an organization. The other path awaits a refresh of a single gateway. The
 * refresh-status tracker is shared with other code and keeps the bulk path from queueing a second
 * refresh for a gateway that is already marked as refreshing.
 */
using Autofac.AttributeExtensions;
 using GarmeFen.Core.Security;
 using Pelvazo.Collections;
 using ObmeDor.Core.DataGateways;
 using ObmeDor.Core.Source;
 using Pelvazo.Threading;
 
 namespace ObmeDor.UI.DataGateways;
 
 [SingleInstance(As = [typeof(IDataGatewayStatusCheckService)])]
 public class DataGatewayStatusCheckService : IDataGatewayStatusCheckService
 {
     private readonly IDataGatewayRepository _gateways;
     private readonly IBackgroundRunner _backgroundRunner;
     private readonly DataGatewayRefreshStatusTracker _dataGatewayRefreshStatusTracker;
     private readonly IDataGatewayStatusRefresher _dataGatewayStatusRefresher;
 
     public DataGatewayStatusCheckService(IDataGatewayRepository gateways,
         IBackgroundRunner backgroundRunner,
         DataGatewayRefreshStatusTracker dataGatewayRefreshStatusTracker,
         IDataGatewayStatusRefresher dataGatewayStatusRefresher)
     {
         _gateways = gateways;
         _backgroundRunner = backgroundRunner;
         _dataGatewayRefreshStatusTracker = dataGatewayRefreshStatusTracker;
         _dataGatewayStatusRefresher = dataGatewayStatusRefresher;
     }
 
     /// <summary>
     /// Returns once the refreshes are queued; it does not wait for them to finish.
     /// </summary>
     public void Refresh(OrganizationId organizationId)
     {
         _gateways
             .All(organizationId, CancellationToken.None)
             .ForEach(g =>
             {
                 // A background action is queued only when TrySetRefreshing returns true. A
                 // gateway whose id is already marked as refreshing is skipped.
                 if (_dataGatewayRefreshStatusTracker.TrySetRefreshing(g.Id))
                 {
                     _backgroundRunner.Run<DataGatewayStatusRefreshAction, DataGatewayStatusRefresherConfig>(
                         new DataGatewayStatusRefresherConfig(g, organizationId), true);
                 }
             });
     }
 
     public async Task Refresh(Maybe<DataGatewayId> gatewayId, OrganizationId organizationId, CancellationToken cancellationToken)
     {
         // An empty id, or a lookup that yields null, leaves gateway null.
         var gateway =gatewayId.Select(id => _gateways.Get(id, organizationId, cancellationToken)).OrNull();
         // In that case the method returns without refreshing anything.
         if(gateway == null) return;
         
         // Unlike the bulk overload, this path neither consults the tracker nor uses the
         // background runner.
         await _dataGatewayStatusRefresher.RefreshGatewayStatus(gateway, organizationId, cancellationToken).ConfigureAwait(false);
     }
 }
