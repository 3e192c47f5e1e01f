/*
 * Builds refreshable connection pools that all share the one connection factory and pool-clearing
 * object given at construction. Each CreateConnectionPool call gives the new pool its own new
 * DbConnectionPoolConfiguration, so pools share no configuration instance.
 */
using System.Data.SqlClient;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class RefreshableConnectionPoolFactory : IRefreshableConnectionPoolFactory
    {
        private IConnectionFactory _serverConnectionFactory;
        private ICanClearDriverConnectionPool _canClearDriverConnectionPool;

        public RefreshableConnectionPoolFactory(IConnectionFactory serverConnectionFactory,
                                                ICanClearDriverConnectionPool canClearDriverConnectionPool)
        {
            _serverConnectionFactory = serverConnectionFactory;
            _canClearDriverConnectionPool = canClearDriverConnectionPool;
        }

        public IRefreshableConnectionPool CreateConnectionPool()
        {
            // Nothing is cached, so two calls return two distinct pools over the same shared
            // dependencies.
            return new RefreshableConnectionPool(_serverConnectionFactory,
                                                                new DbConnectionPoolConfiguration(),
                                                                _canClearDriverConnectionPool);
        }
    }
}
