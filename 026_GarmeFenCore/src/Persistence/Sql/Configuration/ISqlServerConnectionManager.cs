/*
 * Server-level and database-level SQL Server administration. Calls taking SqlServerConnectionInfo
 * work against a server: version support, connectivity, whether a database can be created, listing
 * databases and Azure detection. Calls taking SqlDatabaseConnectionInfo act on one database:
 * create, initialize, set owner, back up, drop and query. One InitializeDatabase overload takes a
 * DatabaseConfiguration instead, and CanConnect and CanCreateDatabase return result objects rather
 * than a bool.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence.Sql.Configuration
{
    public interface ISqlServerConnectionManager
    {
        bool IsSupportedServerVersion(SqlServerConnectionInfo connectionInfo);
        ConnectionResult CanConnect(SqlServerConnectionInfo connectionInfo);
        DatabaseCreationResult CanCreateDatabase(SqlServerConnectionInfo connectionInfo);

        void InitializeDatabase(SqlDatabaseConnectionInfo connectionInfo);
        void InitializeDatabase(DatabaseConfiguration databaseConfiguration);
        void CreateDatabase(SqlDatabaseConnectionInfo connectionInfo);
        void SetDatabaseOwnerToWindowsUser(string loginName, SqlDatabaseConnectionInfo connectionInfo);
        /// <summary>
        /// The SQL-user variant needs a password; the Windows-user one takes only a login name.
        /// </summary>
        void SetDatabaseOwnerToSqlUser(string loginName, string password, SqlDatabaseConnectionInfo connectionInfo);
        void BackupDatabase(SqlDatabaseConnectionInfo connectionInfo);
        bool DatabaseExists(SqlDatabaseConnectionInfo connectionInfo);
        bool CanUseDatabase(SqlDatabaseConnectionInfo connectionInfo);
        void DropDatabase(SqlDatabaseConnectionInfo connectionInfo);
        IEnumerable<SqlDatabaseInfo> GetDatabasesInfo(SqlServerConnectionInfo connectionInfo);
        SqlDatabaseInfo GetDatabaseInfo(SqlDatabaseConnectionInfo connectionInfo);
        bool IsAzureSqlServer(SqlServerConnectionInfo connectionInfo);
    }
}
