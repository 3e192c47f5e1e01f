/*
 * Records which gateways have a status refresh in progress, so a second refresh of the same
 * gateway can be refused until the first is cleared; the set is locked because callers may run
 * concurrently.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataGateways
{
    [SingleInstance]
    public class DataGatewayRefreshStatusTracker
    {
        private readonly HashSet<DataGatewayId> _refreshingGateways = new HashSet<DataGatewayId>();
        private readonly object _lock = new object();

        public bool TrySetRefreshing(DataGatewayId id)
        {
            lock (_lock)
            {
                return _refreshingGateways.Add(id);
            }
        }

        public void ClearRefresh(DataGatewayId id)
        {
            lock (_lock)
            {
                _refreshingGateways.Remove(id);
            }
        }
    }
}
