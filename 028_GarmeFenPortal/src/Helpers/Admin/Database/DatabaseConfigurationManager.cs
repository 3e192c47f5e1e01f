/*
 * Converts between the stored database configuration and the DatabaseConfig model shown to the
 * client. Reading copies the stored server, authentication, user and database name into a default
 * model, or returns plain defaults when nothing is stored. Saving first puts back the stored
 * password if the client left it unchanged, then hands the model to the connection manager.
 */
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Models.Admin.Database;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    public class DatabaseConfigurationManager : IDatabaseConfigurationManager
    {
        private readonly IBrandingParameters brandingParameters;
        /// <summary>
        /// Shown instead of a SQL password, so the real password is not sent to the client. Because
        /// the field stays unchanged, UpdateConnectionPassword puts the stored password back on
        /// save.
        /// </summary>
        internal const string PasswordMask = "**********";
        private readonly IDatabaseConnectionManager _connectionManager;
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly IApplicationPoolUser _applicationPoolUser;

        public DatabaseConfigurationManager(
            [NotNull] IDatabaseConnectionManager connectionManager,
            [NotNull] IDatabaseConfigurationStore databaseConfigurationStore,
            [NotNull] IApplicationPoolUser applicationPoolUser,
            IBrandingParameters brandingParameters)
        {
            this.brandingParameters = brandingParameters;
            _connectionManager = connectionManager;
            _databaseConfigurationStore = databaseConfigurationStore;
            _applicationPoolUser = applicationPoolUser;
        }

        public DatabaseConfig CreateConfigurationForExistingDatabase()
        {
            var databaseConfiguration = GetDatabaseConfiguration();
            return databaseConfiguration != null
                ? GetClientConfiguration(databaseConfiguration)
                : CreateDefaultConfigurationForExistingDatabase();
        }

        public DatabaseConfig CreateConfigurationForNewDatabase()
        {
            var configuration = CreateEmptyDatabaseConfiguration();
            configuration.ShouldCreateDatabase = true;
            return configuration;
        }

        private DatabaseConfiguration GetDatabaseConfiguration()
        {
            // Builds a new DatabaseConfiguration from the stored connection string instead of
            // returning the store's own instance.
            var databaseConfiguration = _databaseConfigurationStore.DatabaseConfiguration;

            return databaseConfiguration != null
                ? new DatabaseConfiguration(databaseConfiguration.DbConnectionString)
                : null;
        }

        private DatabaseConfig GetClientConfiguration(DatabaseConfiguration configuration)
        {
            var result = CreateDefaultConfigurationForExistingDatabase();

            result.ServerConfig.Server = configuration.Server;
            result.ServerConfig.ConnectAs = configuration.Authentication.ToClientModel();
            result.ServerConfig.UserName = configuration.UserName;
            result.DatabaseName = configuration.Database;

            // Windows authentication has no password, so an empty string is shown; every other
            // mode shows the mask.
            result.ServerConfig.Password = configuration.Authentication == AnalysisServicesLoginType.Windows
                ? string.Empty
                : PasswordMask;

            return result;
        }

        /// <summary>
        /// Same as the empty configuration. Existing and new setups differ only by the
        /// ShouldCreateDatabase flag, which CreateConfigurationForNewDatabase sets.
        /// </summary>
        private DatabaseConfig CreateDefaultConfigurationForExistingDatabase()
        {
            return CreateEmptyDatabaseConfiguration();
        }

        private DatabaseConfig CreateEmptyDatabaseConfiguration()
        {
            // The defaults are localhost, the application pool user's account, and a database
            // named after the branded application name.
            return new DatabaseConfig
            {
                ServerConfig = new ServerConfig
                {
                    Server = "localhost",
                    ConnectAs = ConnectAsAccount.AppPoolServiceAccount,
                    AppPoolServiceAccount = _applicationPoolUser.UserName,
                },
                DatabaseName = brandingParameters.ApplicationName,
            };
        }

        public async Task ChangeConfiguration(DatabaseConfig databaseConnection)
        {
            UpdateConnectionPassword(databaseConnection.ServerConfig);
            await _connectionManager.SaveConnection(databaseConnection);
        }

        public void UpdateConnectionPassword(ServerConfig serverConnection)
        {
            // A password the client edited is kept as entered. Otherwise the stored
            // configuration's password replaces whatever the client sent, such as the mask.
            if (!serverConnection.IsPasswordDirty)
            {
                serverConnection.Password = GetDatabaseConfiguration().Safe(c => c.Password.Value);
            }
        }
    }
}
