/*
 * Lists the projects on a Tableau server. It opens a command executor for the given connection
 * info, fetches the projects through it and disposes it once the fetch completes. It is registered
 * as one shared instance and holds no state beyond the factory.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using Pelvazo.Threading;

namespace ObmeDor.UI.Tableau
{
    [SingleInstance(As = new[] { typeof(ITableauProjectsFetcher) })]
    public class TableauProjectsFetcher : ITableauProjectsFetcher
    {
        private readonly ITableauCommandExecutorFactory tableauConnectionFactory;

        public TableauProjectsFetcher(ITableauCommandExecutorFactory tableauConnectionFactory)
        {
            this.tableauConnectionFactory = tableauConnectionFactory;
        }

        public async Task<IReadOnlyList<Project>> Projects(IConnectionInfo connectionInfo, CancellationToken cancellationToken)
        {
            return await (await tableauConnectionFactory.Create(connectionInfo, cancellationToken)
                .ConfigureAwait(false))
                .UsingAsync(connection => 
                    connection.FetchProjects(cancellationToken))
                .ConfigureAwait(false);
        }
    }
}
