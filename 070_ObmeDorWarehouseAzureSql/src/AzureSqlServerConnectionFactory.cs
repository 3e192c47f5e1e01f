/*
 * Opens pooled SqlClient connections to an Azure SQL server, picking the database from the server
 * info. With a default database it uses the database connection string: 10-minute timeout and
 * application name. Without one it uses the server-only string with a 1-minute timeout. In both
 * cases the token from the injected provider is attached when one is returned. OpenConnection and
 * ClearDriverPool share CreateConnection and ConnectionString, so they match the same pool.
 */
using System.Data.Common;
using System.Data.SqlClient;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.AzureSql
{
    public class AzureSqlServerConnectionFactory : IConnectionFactory, ICanClearDriverConnectionPool
    {
        private readonly AzureSqlServerConnectionInfo _connectionInfo;
        private readonly IAccessTokenProvider _accessTokenProvider;

        public AzureSqlServerConnectionFactory(AzureSqlServerConnectionInfo connectionInfo, IAccessTokenProvider accessTokenProvider)
        {
            _connectionInfo = connectionInfo;
            _accessTokenProvider = accessTokenProvider;
        }

        public DbConnection OpenConnection()
        {
            return OpenConnection(ConnectionString());
        }

        private SqlConnection OpenConnection(string connectionString)
        {
            // The connection is returned opened, and disposing it becomes the caller's job.
            var sqlConnection = CreateConnection(connectionString);
            sqlConnection.Open();
            return sqlConnection;
        }

        private SqlConnection CreateConnection(string connectionString)
        {
            var sqlConnection = new SqlConnection(connectionString);
            // Asked once per connection; for Entra this fetches fresh tokens each time, and for
            // other methods the provider returns null and nothing is attached.
            var accessToken = _accessTokenProvider.GetAccessToken(_connectionInfo);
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
            SqlConnection.ClearPool(connection);
        }

        private string ConnectionString()
        {
            // Both null and an empty string count as no default database, so either case falls
            // back to the server-only string.
            if (!_connectionInfo.DefaultDatabase.IsNullOrEmpty())
            {
                // Wraps the server info and its default database into an AzureSqlConnectionInfo,
                // so the connection opens in that database with a 600-second timeout.
                return AzureSqlConnectionStringBuilder.ConnectionStringWithApplicationName(new AzureSqlConnectionInfo(_connectionInfo, _connectionInfo.DefaultDatabase));
            }
            else
            {
                return AzureSqlConnectionStringBuilder.ServerOnlyConnectionStringWithApplicationName(_connectionInfo);
            }
        }
    }
}
