/*
 * Adapts a TableauServerConnection to IConfiguredTableauServer; each property is
 * expression-bodied, so it reads the connection's server, username, password or site name at the
 * moment it is accessed.
 */
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.ModelServers
{
    public class ConfiguredTableauServer : IConfiguredTableauServer
    {
        private readonly TableauServerConnection _tableauServerConnection;

        public ConfiguredTableauServer(TableauServerConnection tableauServerConnection)
        {
            _tableauServerConnection = tableauServerConnection;
        }

        public string Server => _tableauServerConnection.Server;
        public string Username => _tableauServerConnection.Username;
        public string Password => _tableauServerConnection.Password;
        public SiteName SiteName => _tableauServerConnection.SiteName;
    }
}
