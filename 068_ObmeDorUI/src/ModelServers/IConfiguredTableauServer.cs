/*
 * Exposes the server address, credentials and site of a configured Tableau server.
 */
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredTableauServer
    {
        string Server { get; }
        string Username { get; }
        string Password { get; }
        SiteName SiteName { get; }
    }
}
