/*
 * Exposes database setup calls, for system administrators only, that return typed JSON for
 * generated TypeScript clients. Fetch reads the settings of the database already configured.
 * GetDatabasesInfo and Test take a configuration posted by the client. Before either call reaches
 * the connection manager, the server settings are first passed through the configuration manager's
 * password update.
 */
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers.Admin.Database;
using GarmeFen.Portal.Models.Admin.Database;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;


namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(null, AllowPreStartup = true, AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    [SessionState(SessionStateBehavior.Disabled)]
    [TypeScriptService]
    public class DatabaseConfigurationController : Controller
    {
        private readonly IDatabaseConnectionManager connectionManager;
        private readonly IDatabaseConfigurationManager configurationManager;

        public DatabaseConfigurationController(IDatabaseConnectionManager connectionManager, IDatabaseConfigurationManager configurationManager)
        {
            this.connectionManager = connectionManager;
            this.configurationManager = configurationManager;
        }
       
        public JsonNetResult<DatabaseConfig> Fetch()
        {
            // Nothing from the request is used; the result describes the database the portal is
            // already set up with.
            return JsonNetResult.CreateForTypeScript(configurationManager.CreateConfigurationForExistingDatabase());
        }

        public JsonNetResult<SqlServerDatabasesResult> GetDatabasesInfo(DatabaseConfig databaseConfig)
        {
            // This must run before the connection manager is used, because the server config is
            // changed in place and the lookup below uses whatever password it ends up holding.
            configurationManager.UpdateConnectionPassword(databaseConfig.ServerConfig);
            return JsonNetResult.CreateForTypeScript(connectionManager.GetDatabasesInfo(databaseConfig));
        }
        
        public JsonNetResult<SqlServerConnectionResult> Test(DatabaseConfig databaseConnection)
        {
            // This step comes first for the same reason as in GetDatabasesInfo: the connection
            // test uses the password as updated here.
            this.configurationManager.UpdateConnectionPassword(databaseConnection.ServerConfig);
            return JsonNetResult.CreateForTypeScript(this.connectionManager.TestConnection(databaseConnection));
        }
    }
}
