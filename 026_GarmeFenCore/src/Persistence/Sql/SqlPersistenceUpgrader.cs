/*
 * Brings the configured database schema up to date by handing DbUp the embedded upgrade scripts
 * and a logger adapter, and turns a failed run into an exception.
 */
using Autofac.AttributeExtensions;
using DbUp;
using GarmeFen.Core.Persistence.Sql.UpgradeScripts;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Creates and upgrades the portal database with DbUp: runs the scripts embedded under
    /// UpgradeScripts that the database's journal (dbo.SchemaVersions) hasn't run yet, in name order.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPersistenceUpgrader) })]
    public class SqlPersistenceUpgrader : IPersistenceUpgrader
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly ILogger _logger;

        public SqlPersistenceUpgrader(IDatabaseConfigurationStore databaseConfigurationStore, ILogger logger)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _logger = logger;
        }

        public void Upgrade()
        {
            var configuration = _databaseConfigurationStore.DatabaseConfiguration
                                ?? throw new DatabaseNotConfiguredException();
            // Builds and runs the DbUp engine against the configured connection string; the
            // scripts come from UpgradeScriptsProvider, and DbUp's messages reach Serilog through
            // DbUpLogger.
            var result = DeployChanges.To
                .SqlDatabase(configuration.DbConnectionString)
                .WithScripts(new UpgradeScriptsProvider())
                .LogTo(new DbUpLogger(_logger))
                .Build()
                .PerformUpgrade();
            // A failed run throws PersistenceException naming the failing script and its error;
            // the null-conditionals keep the message buildable when either one is absent.
            if (!result.Successful)
            {
                throw new PersistenceException("Upgrading the portal database failed at script " + result.ErrorScript?.Name + ": " + result.Error?.Message);
            }
        }
    }
}
