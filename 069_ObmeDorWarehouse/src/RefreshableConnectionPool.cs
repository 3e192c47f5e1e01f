/*
 * Extends the connection pool with a refresh that clears the driver's pool and swaps in a newly
 * created resource pool. One lock object serialises refreshes with connection checkouts, so
 * GetConnection never reads ResourcePool while it is being disposed and replaced.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Pooling;

namespace ObmeDor.Warehouse
{
    public class RefreshableConnectionPool : ConnectionPool, IRefreshableConnectionPool
    {
        private readonly object _connectionPoolSync;
        [Dependency] private ICanClearDriverConnectionPool _canClearDriverConnectionPool;
        

        public RefreshableConnectionPool(
            IConnectionFactory connectionFactory,
            IConnectionPoolConfiguration connectionPoolConfiguration,
            ICanClearDriverConnectionPool canClearDriverConnectionPool) :
            base(connectionFactory, connectionPoolConfiguration)
        {
            _canClearDriverConnectionPool = canClearDriverConnectionPool;
            _connectionPoolSync = new object();
        }

        public void RefreshConnections()
        {
            lock (_connectionPoolSync)
            {
                // The lock covers all three steps: clear the driver pool, dispose the old resource
                // pool, then create its replacement.
                _canClearDriverConnectionPool.ClearDriverPool();
                ResourcePool.Dispose();
                ResourcePool = CreateConnectionPool();
            }
        }

        public override IPooledResourceContext<System.Data.Common.DbConnection> GetConnection()
        {
            lock (_connectionPoolSync)
            {
                // The lock covers only the checkout; a connection that has already been handed out
                // is used outside it.
                return base.GetConnection();
            }
        }
    }
}
