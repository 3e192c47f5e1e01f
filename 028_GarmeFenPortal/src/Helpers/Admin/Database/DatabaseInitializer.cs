/*
 * Drives database setup for the admin portal. Connecting to an existing database only saves the
 * configuration. A new database is first initialized through the connection manager and its
 * configuration saved. Application initialization, system settings and security configuration
 * follow in that order. InitializeConnectedDatabase repeats the initialize steps for a
 * configuration that is already stored.
 */
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Models.Admin.Database;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    public class DatabaseInitializer : IDatabaseInitializer
    {
        private readonly IDatabaseConfigurationManager databaseConfigurationManager;
        private readonly IDatabaseConfigurationStore databaseConfigurationStore;
        private readonly IAuthenticationConfigurationManager authenticationConfigurationManager;
        private readonly ExternalUrl url;
        private readonly ISystemSettingsStore systemSettingsStore;
        private readonly IDatabaseConnectionManager connectionManager;
        private readonly IApplicationInitializer applicationInitializer;
        private readonly ReportProductUsage productUsage;
        private readonly ConfirmedSettings confirmedSettings;

        public DatabaseInitializer(
            IDatabaseConfigurationManager databaseConfigurationManager,
            IDatabaseConfigurationStore databaseConfigurationStore,
            IAuthenticationConfigurationManager authenticationConfigurationManager,
            ExternalUrl url,
            ISystemSettingsStore systemSettingsStore,
            IDatabaseConnectionManager connectionManager,
            IApplicationInitializer applicationInitializer,
            ReportProductUsage productUsage,
            ConfirmedSettings confirmedSettings)
        {
            this.databaseConfigurationManager = databaseConfigurationManager;
            this.databaseConfigurationStore = databaseConfigurationStore;
            this.authenticationConfigurationManager = authenticationConfigurationManager;
            this.url = url;
            this.systemSettingsStore = systemSettingsStore;
            this.connectionManager = connectionManager;
            this.applicationInitializer = applicationInitializer;
            this.productUsage = productUsage;
            this.confirmedSettings = confirmedSettings;
        }

        public async Task ConnectToExistingDatabase(DatabaseConfig databaseConfig)
        {
            // Only the configuration is saved here; unlike InitializeNewDatabase, no database or
            // application initialization runs.
            await databaseConfigurationManager.ChangeConfiguration(databaseConfig);
        }

        public DatabaseConfig ConfigurationForNewDatabase()
        {
            return databaseConfigurationManager.CreateConfigurationForNewDatabase();
        }

        public async Task InitializeNewDatabase(DatabaseConfig databaseConfig, string externalUrl,
            SecurityConfiguration securityConfiguration, bool reportProductUsage)
        {
            // Initialization uses the config exactly as received. Its password is restored from
            // the stored configuration only later, inside ChangeConfiguration, and only when the
            // client left it unchanged.
            connectionManager.InitializeDatabase(databaseConfig);

            await databaseConfigurationManager.ChangeConfiguration(databaseConfig);
            applicationInitializer.InitializeIfRequired(initializing: true);
            // The external URL and the product usage choice are written in one settings change.
            // ReportProductUsageKey is also appended to the list held by ConfirmedSettings.
            systemSettingsStore.ChangeSettings(w =>
            {
                SettingWriter.Set(w, url, externalUrl);
                SettingWriter.Set(w, productUsage, reportProductUsage);
                SettingWriter.Set(w, confirmedSettings, confirmedSettings.Value.Append(ReportProductUsage.ReportProductUsageKey).ToList());
            });

            // The security configuration is applied last, after the database and settings are in
            // place.
            authenticationConfigurationManager.ChangeConfiguration(securityConfiguration);
        }

        public void InitializeConnectedDatabase()
        {
            var configuration = databaseConfigurationStore.DatabaseConfiguration;

            // When no configuration is stored there is nothing to initialize, so the call does
            // nothing.
            if (configuration == null)
            {
                return;
            }

            connectionManager.InitializeDatabase(configuration);
            applicationInitializer.InitializeIfRequired(initializing: true);
        }
    }
}
