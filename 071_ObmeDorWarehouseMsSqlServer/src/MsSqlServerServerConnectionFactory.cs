using System.Data.Common;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Opens server-level SQL Server connections (no database named: create, rename and drop run
    /// on them) under impersonation, and can clear the SqlClient pool of its connection string.
    /// The server counterpart of MsSqlServerDatabaseConnectionFactory, written from
    /// MsSqlServerServerCommandExecutorFactory, which builds it.
    /// </summary>
    public class MsSqlServerServerConnectionFactory : IConnectionFactory, ICanClearDriverConnectionPool
    {
        private readonly MsSqlServerServerConnectionInfo _connectionInfo;
        private readonly ISqlServerImpersonationContext _impersonationContext;

        public MsSqlServerServerConnectionFactory(MsSqlServerServerConnectionInfo connectionInfo, ISqlServerImpersonationContext impersonationContext)
        {
            _connectionInfo = connectionInfo;
            _impersonationContext = impersonationContext;
        }

        public DbConnection OpenConnection()
        {
            using (_impersonationContext.Impersonate(_connectionInfo))
            {
                var connection = new SqlConnection(ConnectionString());
                connection.Open();
                return connection;
            }
        }

        public void ClearDriverPool()
        {
            using (var connection = new SqlConnection(ConnectionString()))
            {
                SqlConnection.ClearPool(connection);
            }
        }

        private string ConnectionString() => MsSqlConnectionStringBuilder.ServerOnlyConnectionStringWithApplicationName(_connectionInfo);
    }
}
