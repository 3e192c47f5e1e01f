/*
 * Opens pooled SqlClient connections to one Azure SQL database. Opening and pool clearing both
 * build the connection string with the database and application name, then attach the token from
 * the injected provider when it returns one. Both paths therefore produce matching connections.
 */
using System.Data.Common;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse.AzureSql
{
    public class AzureSqlDatabaseConnectionFactory : IConnectionFactory, ICanClearDriverConnectionPool
    {
        private readonly AzureSqlConnectionInfo _connectionInfo;
        private readonly IAccessTokenProvider _accessTokenProvider;

        public AzureSqlDatabaseConnectionFactory(AzureSqlConnectionInfo connectionInfo, IAccessTokenProvider accessTokenProvider)
        {
            _connectionInfo = connectionInfo;
            _accessTokenProvider = accessTokenProvider;
        }

        public DbConnection OpenConnection()
        {
            // Returns an already opened connection; the caller owns it and must dispose it.
            return OpenConnection(ConnectionString());
        }

        private SqlConnection OpenConnection(string connectionString)
        {
            var sqlConnection = CreateConnection(connectionString);
            sqlConnection.Open();
            return sqlConnection;
        }

        private SqlConnection CreateConnection(string connectionString)
        {
            var sqlConnection = new SqlConnection(connectionString);
            // A token is requested for each new connection, so with Entra every connection
            // triggers a fresh-token request. A null token, as from the no-token provider, leaves
            // AccessToken unset.
            var accessToken = _accessTokenProvider.GetAccessToken(_connectionInfo.ServerConnectionInfo);
            if (accessToken != null)
            {
                sqlConnection.AccessToken = accessToken;
            }

            return sqlConnection;
        }

        public void ClearDriverPool()
        {
            // ClearPool finds the pool by connection string and access token, so the connection is
            // built as OpenConnection builds it.
            using var connection = CreateConnection(ConnectionString());
            // Only the pool matching this string and token is cleared; other databases keep their
            // pools.
            SqlConnection.ClearPool(connection);
        }

        private string ConnectionString()
        {
            return AzureSqlConnectionStringBuilder.ConnectionStringWithApplicationName(_connectionInfo);
        }
    }
}
