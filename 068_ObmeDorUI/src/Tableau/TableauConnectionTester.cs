/*
 * Checks a model's Tableau connection by resolving its connection info, creating a command
 * executor from it, and disposing that executor; getting that far counts as success. The model
 * resource is injected per instance, so each tester is bound to one model. No connection info
 * gives an already completed false, and no sign-in is tried.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;
using ObmeDor.Core.Tableau;
using ObmeDor.Tableau;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Tableau
{
    /// <summary>
    /// Tests the Tableau connection of the model this scope belongs to by signing in to its
    /// site: false when the model server holds no Tableau connection or the sign-in fails.
    /// </summary>
    [InstancePerDependency]
    public class TableauConnectionTester : ITableauConnectionTester
    {
        private readonly IModelResourceBase modelResource;
        private readonly ITableauConnectionInfoProvider connectionInfoProvider;
        private readonly ITableauCommandExecutorFactory tableauConnectionFactory;

        public TableauConnectionTester(IModelResourceBase modelResource, ITableauConnectionInfoProvider connectionInfoProvider, ITableauCommandExecutorFactory tableauConnectionFactory)
        {
            this.modelResource = modelResource;
            this.connectionInfoProvider = connectionInfoProvider;
            this.tableauConnectionFactory = tableauConnectionFactory;
        }

        public Task<bool> Test(CancellationToken cancellationToken)
        {
            return connectionInfoProvider.ConnectionInfo(modelResource)
                .Select(connectionInfo => CanSignIn(connectionInfo, cancellationToken))
                .Or(false.AsTask());
        }

        /// <summary>
        /// Create is awaited first. The lambda given to UsingAsync always returns true, so the
        /// outcome depends only on whether creating and using the executor throws.
        /// </summary>
        private async Task<bool> CanSignIn(IConnectionInfo connectionInfo, CancellationToken cancellationToken)
        {
            try
            {
                return await (await tableauConnectionFactory.Create(connectionInfo, cancellationToken).ConfigureAwait(false))
                    .UsingAsync(connection => true)
                    .ConfigureAwait(false);
            }
            catch (Exception exception) when (!(exception is OperationCanceledException))
            {
                return false;
            }
        }
    }
}
