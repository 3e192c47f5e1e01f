using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Tableau
{
    /// <summary>
    /// Interface that creates an executor for Tableau
    /// </summary>
    public interface ITableauCommandExecutorFactory
    {
        /// <summary>
        /// Builds an executor signed in to the site named in the connection info; the caller owns
        /// it and must dispose it asynchronously.
        /// </summary>
        Task<ITableauCommandExecutor> Create(IConnectionInfo info, CancellationToken token);
        /// <summary>
        /// Lists the sites visible to these credentials, so a site can be chosen before an executor
        /// exists.
        /// </summary>
        Task<IReadOnlyList<Site>> Sites(string server, string username, string password, CancellationToken token);
    }

    /// <summary>
    /// Interface of connection data required for Tableau
    /// </summary>
    public interface IConnectionInfo
    {
        /// <summary>
        /// Server address shared by every request made through this connection.
        /// </summary>
        string Server { get; }
        string Username { get; }
        string Password { get; }
        /// <summary>
        /// Site to sign in to; the executor's calls are scoped to this site.
        /// </summary>
        SiteName SiteName { get; }
    }
}
