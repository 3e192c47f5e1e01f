// Written from its callers (RefreshableConnectionPool): the pool of opened warehouse connections.
using System.Data.Common;
using Pelvazo.Pooling;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Pools connections opened by the connection factory; at most MaxConnections are kept, and
    /// each is validated by the configuration before it is handed out.
    /// </summary>
    public class ConnectionPool : IConnectionPool
    {
        private readonly IConnectionFactory _connectionFactory;
        private readonly IConnectionPoolConfiguration _connectionPoolConfiguration;

        public ConnectionPool(IConnectionFactory connectionFactory, IConnectionPoolConfiguration connectionPoolConfiguration)
        {
            _connectionFactory = connectionFactory;
            _connectionPoolConfiguration = connectionPoolConfiguration;
            ResourcePool = CreateConnectionPool();
        }

        protected IResourcePool<DbConnection> ResourcePool { get; set; }

        protected IResourcePool<DbConnection> CreateConnectionPool() =>
            ResourcePoolBuilder.ResourcePool<DbConnection>()
                .WithMinimumPooledItems(0)
                .WithMaximumPooledItems(_connectionPoolConfiguration.MaxConnections)
                .Build(_connectionFactory.OpenConnection, _connectionPoolConfiguration.ValidateConnection);

        public virtual IPooledResourceContext<DbConnection> GetConnection() => ResourcePool.GetResourceContext();

        public void Dispose() => ResourcePool.Dispose();
    }
}
