/*
 * Chooses the credentials for a backup and hands the configured database name to the connection
 * manager, which runs the backup on the server. ConfiguredServer turns the stored configuration
 * into connection info. The Windows-user overload keeps the configured server but supplies its own
 * account. CanBackup uses the configured connection to ask whether the server is Azure SQL.
 */
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql.Configuration;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Backs up the portal's configured database (a copy-only backup to the server's backup folder, through the
    /// connection manager), as the configured user or as the given Windows user. Azure SQL takes no such backup, and
    /// neither does a database that isn't configured or can't be reached.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDatabaseBackup) })]
    public class DatabaseBackup : IDatabaseBackup
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly ISqlServerConnectionManager _connectionManager;

        public DatabaseBackup(IDatabaseConfigurationStore databaseConfigurationStore, ISqlServerConnectionManager connectionManager)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _connectionManager = connectionManager;
        }

        // The stored configuration is read here and again in Backup, for the database name.
        public void BackupDatabase() => Backup(ConfiguredServer(_databaseConfigurationStore.DatabaseConfiguration));

        // The connection manager passes this info to its impersonation context factory before it
        // connects.
        public void BackupDatabase(string domainUserName, string password) => Backup(new SqlServerConnectionInfo
        {
            Server = _databaseConfigurationStore.DatabaseConfiguration.Server,
            ConnectionAuthenticationMethod = ConnectionAuthenticationMethod.ImpersonateWindowsUser,
            UserName = domainUserName,
            Password = password
        });

        public bool CanBackup()
        {
            var configuration = _databaseConfigurationStore.DatabaseConfiguration;
            // No configuration gives false without any connection attempt. A SqlException from the
            // Azure check also gives false; other exceptions reach the caller.
            if (configuration == null)
                return false;
            try
            {
                return !_connectionManager.IsAzureSqlServer(ConfiguredServer(configuration));
            }
            catch (SqlException)
            {
                return false;
            }
        }

        private void Backup(SqlServerConnectionInfo server) => _connectionManager.BackupDatabase(new SqlDatabaseConnectionInfo
        {
            ServerConnectionInfo = server,
            DatabaseName = _databaseConfigurationStore.DatabaseConfiguration.Database
        });

        private static SqlServerConnectionInfo ConfiguredServer(DatabaseConfiguration configuration)
        {
            // Only AppPoolServiceAccount connects with integrated security and no credentials.
            // Every other login type connects as a SQL user with the configured name and password.
            var integrated = configuration.Authentication == AnalysisServicesLoginType.AppPoolServiceAccount;
            return new SqlServerConnectionInfo
            {
                Server = configuration.Server,
                ConnectionAuthenticationMethod = integrated ? ConnectionAuthenticationMethod.AppPoolServiceAccount : ConnectionAuthenticationMethod.SqlUser,
                UserName = integrated ? null : configuration.UserName,
                Password = integrated ? null : configuration.Password.Value
            };
        }
    }
}
