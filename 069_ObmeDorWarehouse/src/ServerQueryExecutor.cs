/*
 * Runs server-level SQL through a shared SQL executor against one connection pool, which it
 * creates from the factory at construction and owns. Every call goes to that pool, and overloads
 * without parameters pass an empty array. Dispose releases only the pool, not the SQL executor.
 */
using System;
using System.Data.SqlClient;
using System.Threading;

namespace ObmeDor.Warehouse {
    public class ServerQueryExecutor : IServerQueryExecutor {
        private readonly ISqlQueryExecutor _sqlQueryExecutor;
        private readonly IRefreshableConnectionPool _serverConnectionPool;

        public ServerQueryExecutor(ISqlQueryExecutor sqlQueryExecutor, IRefreshableConnectionPoolFactory connectionPoolFactory) {
            _sqlQueryExecutor = sqlQueryExecutor;
            _serverConnectionPool = connectionPoolFactory.CreateConnectionPool();
        }

        /// <summary>
        /// Non-queries always run with CancellationToken.None, so they cannot be cancelled from
        /// here.
        /// </summary>
        public void ExecuteNonQuery(string query, params SqlParameter[] parameters) =>
            _sqlQueryExecutor.ExecuteNonQuery(_serverConnectionPool, query, parameters, CancellationToken.None);

        public object ExecuteScalar(string query, CancellationToken cancellationToken) => ExecuteScalar(query, Array.Empty<SqlParameter>(), cancellationToken);

        public object ExecuteScalar(string query, SqlParameter[] parameters, CancellationToken cancellationToken) => 
            _sqlQueryExecutor.ExecuteScalar(_serverConnectionPool, query, parameters, cancellationToken);

        public bool ExecuteExists(string query, CancellationToken cancellationToken) => ExecuteExists(query, Array.Empty<SqlParameter>(), cancellationToken);

        public bool ExecuteExists(string query, SqlParameter[] parameters, CancellationToken cancellationToken) => 
            _sqlQueryExecutor.ExecuteExists(_serverConnectionPool, query, parameters, cancellationToken);

        public void Dispose() => _serverConnectionPool.Dispose();
    }
}
