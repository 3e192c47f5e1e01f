/*
 * Opens Tableau command executors from connection info, and lists the sites available for a set of
 * credentials.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObmeDor.Tableau;
using System.Threading;
using ObmeDor.Tableau.Server;
using Project = ObmeDor.Tableau.Server.Project;

namespace ObmeDor.UI.Tableau
{
    public interface ITableauCommandFactory
    {
        Task<ITableauCommandExecutor> Create(IConnectionInfo connectionInfo, CancellationToken cancellationToken);
        /// <summary>
        /// Takes raw server, user and password rather than a ConnectionInfo, so no site has to be
        /// known yet.
        /// </summary>
        Task<IReadOnlyList<Site>> Sites(string server, string username, string password, CancellationToken cancellationToken);
    }
}
