/*
 * Hands out WAMP connections on loan from pools kept by IWampConnectionPools, and is registered as
 * a single Autofac instance for IPoolingWampConnectionFactory. GetConnection gets or adds a pool
 * from the router connection info provider, the process connection info and the UI culture, waits
 * for a loan, and wraps the loan context in PooledWampConnection. The wrapper forwards the
 * channel, process id, validation and invalidation to the loaned connection. Disposing it ends the
 * loan by disposing the pooled-resource context, not the connection, so callers must dispose it
 * once done.
 */
using Autofac.AttributeExtensions;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2;
using WampSharp.V2.Core.Listener;
using ObmeDor.Core.Source;
using Pelvazo.Pooling;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(IPoolingWampConnectionFactory) })]
    public class PoolingWampConnectionFactory : IPoolingWampConnectionFactory
    {
        private readonly IWampConnectionPools connectionPools;
        private readonly IRouterConnectionInfoProvider routerConnectionInfoProvider;

        public PoolingWampConnectionFactory(IWampConnectionPools connectionPools, IRouterConnectionInfoProvider routerConnectionInfoProvider)
        {
            this.connectionPools = connectionPools;
            this.routerConnectionInfoProvider = routerConnectionInfoProvider;
        }

        public async Task<IWampConnection> GetConnection(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture, CancellationToken cancellationToken)
        {
            // Awaiting the loan can wait for a free connection, and the wait can be cancelled
            // through the token.
            return new PooledWampConnection(await GetPool(processConnectionInfo, dataSourceProcessUICulture).LoanResource(cancellationToken).ConfigureAwait(false));
        }

        private IAsyncResourcePool<IWampConnection> GetPool(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture)
        {
            // GetOrAdd is called on every request, so calls with matching arguments can share a
            // pool and the first call creates it.
            return connectionPools.GetOrAdd(routerConnectionInfoProvider, processConnectionInfo, dataSourceProcessUICulture);
        }


        // Wraps the loan so that ordinary async disposal of the connection ends the loan, while
        // every other member acts on the loaned connection.
        private class PooledWampConnection : IWampConnection, IAsyncDisposable
        {
            private readonly IAsyncPooledResourceContext<IWampConnection> wampConnectionContext;

            public PooledWampConnection(IAsyncPooledResourceContext<IWampConnection> wampConnectionContext)
            {
                this.wampConnectionContext = wampConnectionContext;
            }
            public IWampChannel Channel => wampConnectionContext.Resource.Channel;
            public Guid DataSourceProcessId => wampConnectionContext.Resource.DataSourceProcessId;

            public ValueTask EnsureValid(CancellationToken cancellationToken)
            {
                return wampConnectionContext.Resource.EnsureValid(cancellationToken);
            }

            /// <summary>
            /// Marks the loaned connection itself as invalid, not just this wrapper.
            /// </summary>
            public void Invalidate(string reason)
            {
                wampConnectionContext.Resource.Invalidate(reason);
            }

            public ValueTask DisposeAsync()
            {
                return wampConnectionContext.DisposeAsync();
            }
        }
    }
}
