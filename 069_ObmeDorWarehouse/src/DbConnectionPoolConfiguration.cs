using System.Data;
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// The default pool configuration the warehouse connection pool factories use (071's
    /// RefreshableConnectionPoolFactory): up to 100 pooled connections (SqlClient's own default
    /// pool size), and a pooled connection is handed out again only while it is still open.
    /// </summary>
    public class DbConnectionPoolConfiguration : IConnectionPoolConfiguration
    {
        public int MaxConnections => 100;

        public bool ValidateConnection(DbConnection connection) => connection.State == ConnectionState.Open;
    }
}
