/*
 * Lists Tableau projects for a connection, asynchronously and with cancellation support.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.Tableau
{
    public interface ITableauProjectsFetcher
    {
        Task<IReadOnlyList<Project>> Projects(IConnectionInfo connectionInfo, CancellationToken cancellationToken);
    }
}
