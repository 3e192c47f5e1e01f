using System.Data.Common;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Opens SQL Server connections under impersonation and can clear the SqlClient pool that
    /// belongs to its connection string.
    /// </summary>
    public class MsSqlServerDatabaseConnectionFactory : IConnectionFactory, ICanClearDriverConnectionPool
    {
        private MsSqlServerConnectionInfo _connectionInfo;
        private readonly ISqlServerImpersonationContext _impersonationContext;

        public MsSqlServerDatabaseConnectionFactory(MsSqlServerConnectionInfo connectionInfo, ISqlServerImpersonationContext impersonationContext)
        {
            _connectionInfo = connectionInfo;
            _impersonationContext = impersonationContext;
        }

        public DbConnection OpenConnection()
        {
            // The string is built and opened inside the impersonation scope, so
            // integrated-security logins run as the impersonated identity.
            using (_impersonationContext.Impersonate(_connectionInfo.ServerConnectionInfo))
            {
                return OpenConnection(ConnectionString());
            }
        }

        /// <summary>
        /// Ensures that SqlClient thinks it's a whole new ballgame - though if it really is doing it over several different servers, then it won't help too much...
        /// </summary>
        public void ClearDriverPool()
        {
            // there's no way to clear a pool without creating a connection, afaik...
            // oh well, that shouldn't create too much overhead as this is only created if there *is* a problem going on by this point
            using (var connection = new SqlConnection(ConnectionString()))
            {
                // Pools are keyed by connection string, so this must be the exact string used by
                // OpenConnection; the connection is never opened.
                SqlConnection.ClearPool(connection);
            }
        }

        private static SqlConnection OpenConnection(string connectionString)
        {
            var connection = new SqlConnection(connectionString);
            // Open can throw, and if it does the new connection is not disposed here.
            connection.Open();
            return connection;
        }

        private string ConnectionString() => MsSqlConnectionStringBuilder.ConnectionStringWithApplicationName(_connectionInfo);
    }
}
